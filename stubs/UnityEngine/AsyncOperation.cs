// Stand-in for Unity's AsyncOperation: a scene load (rule 3 of the stand-in). Its progress
// climbs to 0.9 over three frames and stays there while allowSceneActivation is false; then
// the scene swaps at the end of the frame and isDone turns true.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private readonly string _sceneName;

        public bool isDone { get; private set; }

        public float progress { get; private set; }

        public bool allowSceneActivation { get; set; } = true;

        internal AsyncOperation(string sceneName)
        {
            _sceneName = sceneName;
            Engine._operations.Add(this);
        }

        /// <summary>Moves the operation on by one frame.</summary>
        internal virtual void Tick()
        {
            if (progress < 0.9f)
            {
                progress = Mathf.Min(0.9f, progress + 0.3f);
            }
            else if (allowSceneActivation)
            {
                Engine._operations.Remove(this);
                Engine.RequestScene(_sceneName, this);
            }
        }

        internal void Complete()
        {
            Engine._operations.Remove(this);
            progress = 1f;
            isDone = true;
        }
    }
}
