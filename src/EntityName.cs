using UnityEngine;

public class EntityName : MonoBehaviour
{
    /// <summary>
    /// This hides the inherited Object.name.
    /// </summary>
    public string name = string.Empty;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
