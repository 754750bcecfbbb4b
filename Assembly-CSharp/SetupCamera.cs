using UnityEngine;

public class SetupCamera : MonoBehaviour
{
    public GameObject inputField;
    public GameObject[] hideObjects;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Left empty; sharing setup is done by Share.SetupScene.
    /// </summary>
    public void SetUpScene()
    {
    }
}
