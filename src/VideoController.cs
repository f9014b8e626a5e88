/*
 * Keeps a play/pause toggle button in step with a play flag. Awake publishes the last awakened
 * instance as a static, Start wires the button to flip the flag and swap its sprite, and ResetVlc
 * forces the playing state back.
 */
using EPGdata;
using NSPlayer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class VideoController : MonoBehaviour
{
    public static VideoController Instance;

    [SerializeField] public GameObject ToggleButtonVlc;
    /// <summary>
    /// Index 0 is shown while play is true and index 1 while false, so at least two sprites are
    /// needed.
    /// </summary>
    [SerializeField] public Sprite[] play_pause;
    public bool play;
    
    private void Awake() { Instance = this; }

    // Start is called before the first frame update
    void Start()
    {
        play = true;
        ToggleButtonVlc.GetComponent<Button>().onClick.AddListener(OnToggleUI);
    }

    private void OnToggleUI()
    {
        play = !play;
        if (play)
        {
            ToggleButtonVlc.GetComponent<Image>().sprite = play_pause[0];
        }
        else
        {
            ToggleButtonVlc.GetComponent<Image>().sprite = play_pause[1];
        }
    }

    public void ResetVlc()
    {
        play = true;
        ToggleButtonVlc.GetComponent<Image>().sprite = play_pause[0];
    }
}
