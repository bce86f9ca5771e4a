// Stand-in for Unity's ResourceRequest: Resources.LoadAsync; the asset is there the next frame.
namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        private readonly Object _asset;

        internal ResourceRequest(Object asset)
            : base(null)
        {
            _asset = asset;
        }

        /// <summary>The loaded asset; null until the request is done.</summary>
        public Object asset => isDone ? _asset : null;

        internal override void Tick()
        {
            Complete();
        }
    }
}
