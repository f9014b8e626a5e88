/*
 * Play reveals a panel, writes a fixed movie stream path into the player's path field, then
 * triggers its play handler.
 */
using UnityEngine;
using UnityEngine.UI;


public class ZTest : MonoBehaviour
{
    public UMPUIExample MP_Mov;
    [SerializeField] private GameObject layerPanel;

    public void Play()
    {
        layerPanel.SetActive(true);
        MP_Mov._videoPath.text ="http://stream.example:80/movie/love2/love2/63177.mkv";
        MP_Mov.OnPlayClick();
    }
}
