using UnityEngine;

public class ControlDemo : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
       // Start runs once, so the level dialog opens when the scene starts.
       UIDialog<LevelDialog>.Instance.Show(LevelContent.LevelTypes.Normal);

    }

    // Update is called once per frame
    void Update()
    {
    }
}
