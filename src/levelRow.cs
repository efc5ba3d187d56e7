using UnityEngine;

/// <summary>
/// Row component with no behaviour of its own. gameManager keeps a list of these.
/// </summary>
public class levelRow : MonoBehaviour
{
    // Start is called before the first frame update
    void Start() {}

    // Update is called once per frame
    void Update() {}
}
