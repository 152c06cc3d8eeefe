/*
 * Shows the reward strip for the day stored in UserSaves.RewardDay. The claim button grants that
 * day's reward, shows the hub again and closes the window.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWindowBonus : UIWindow
{
    public UIDayReward[] days;
    public Button buttonGetReward;

    protected override void Start()
    {
        base.Start();

        buttonGetReward.onClick.AddListener(() =>
        {
            ChargeReward();
            UIMetaGame.instance.gameObject.SetActive(true);
            CallBackHideDestoyWindow();
        });

        ShowTodayReward();
    }

    private void ShowTodayReward()
    {
        int day = UserSaves.instance.RewardDay;
        for (int i = 0; i < days.Length; i++)
        {
            // days[i] is day i+1. With RewardDay 3, entries 0 and 1 are received, 2 is today, 3 is
            // tomorrow and the rest are not soon.
            if (i < day - 1)
            {
                days[i].SetState(UIDayReward.DayState.Received);
            }
            else if (i == day - 1)
            {
                days[i].SetState(UIDayReward.DayState.Today);
            }
            else if (i == day && i != 7)
            {
                days[i].SetState(UIDayReward.DayState.Tomorrow);
            }
            else if (i >= day + 1)
            {
                days[i].SetState(UIDayReward.DayState.NotSoon);
            }
        }
    }

    private void ChargeReward()
    {
        // RewardDay must be at least 1, as OpenDailyBonus sets it before this window opens.
        days[UserSaves.instance.RewardDay - 1].ChargeReward();
    }
}
