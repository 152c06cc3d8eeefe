/*
 * Holds the spawner paused while a fill bar counts up to timeCountdown. It then spawns an effect,
 * resumes spawning and hides itself. The play button ends the wait early.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountdownToStartWave : MonoBehaviour
{
    [SerializeField]
    private float timeCountdown;
    private float currentTime;
    [SerializeField]
    private Image bar;
    [SerializeField]
    private Button btnPlay;
    bool isTutorial;

    public GameObject prefab_FX_GO;

    void OnEnable()
    {
        currentTime = 0;
        Spawner.instance.IsPaused = true;
        btnPlay.onClick.RemoveListener(StopTheWait);
        // Removing the listener first stops repeated enabling from stacking a second one.
        btnPlay.onClick.AddListener(StopTheWait);
        // Tutorial means season 0 with level 0 or 1; Update then ends the wait on the first frame.
        isTutorial = UserSaves.instance.IndexSelectedSeason == 0 && UserSaves.instance.IndexSelectedLevel < 2;
    }


    void Update()
    {
        if(!isTutorial)
        {
            Countdown();
        }
        else
        {
            StopTheWait();
        }

    }

    void Countdown()
    {
        currentTime += Time.deltaTime;
        // For example, timeCountdown 5 after 2.5 s gives a half-filled bar.
        bar.fillAmount = currentTime / timeCountdown;
        if (currentTime >= timeCountdown)
        {
            StopTheWait();
        }
    }

    void StopTheWait()
    {
        GameObject.Instantiate(prefab_FX_GO);
        Spawner.instance.IsPaused = false;
        // Deactivating stops Update, so the wait ends once per enable.
        gameObject.SetActive(false);
    }
}
