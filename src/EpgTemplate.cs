using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One cell of the programme guide.
/// </summary>
public class EpgTemplate : MonoBehaviour
{
    [SerializeField] private Text Value;

    public void Init(string value)
    {
        Value.text = value;
    }
}
