// Stand-in for the ads, rating and analytics integration: each call prints what it would have shown
// or sent. No service is called.
using UnityEngine;

public class IntegrationManager : MonoBehaviour
{
    public static IntegrationManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public void HideBanner() { print("[ads] banner hidden"); }
    public void SetCanvas(GameObject canvas) { print("[ads] canvas " + canvas.name); }
    public void OnGameFailed() { print("[ads] interstitial after level failed"); }
    public void OnGameCompleted() { print("[ads] interstitial after level completed"); }
    public void ShowRateUsPopUp() { print("[rating] rate us popup"); }
    public void OnHomeButton() { print("[analytics] home button"); }
    public void OnReplayButton() { print("[analytics] replay button"); }
    public void OnGamePause() { print("[analytics] game paused"); }
}
