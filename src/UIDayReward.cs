/*
 * Displays one day tile of a daily-reward strip and grants that day's rewards. Assigning
 * ThisDayState stores the state and restyles the tile through SetState. ChargeReward adds each
 * configured DailyReward to the player's saves, whatever state is displayed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDayReward : MonoBehaviour
{
	[SerializeField]
	private Image dayBackground;
	[SerializeField]
	private Image notTodayLock;
	[SerializeField]
	private Image labelReceived;
	[SerializeField]
	private TranslatableUIText triggerdayTextLabel;
	public DayState thisDayState;
	[SerializeField]
	private DailyReward[] dailyRewardList;

	void Update ()
	{
		
	}

	/// <summary>
	/// Write-only: setting it stores the state and restyles the tile at once, while reads go
	/// through the public field.
	/// </summary>
	public DayState ThisDayState
	{
		set
		{
			thisDayState = value;
			SetState (thisDayState);
		}
	}

	public void SetState (DayState state)
	{
		// Received, Tomorrow and NotSoon share a grey background (191/255 ≈ 0.75 per channel), and
		// only Today gets its own color. Received and NotSoon hide the label's parent, while Today
		// and Tomorrow switch the localization id and reapply the text.
		if (state == DayState.Received) {
			dayBackground.color = new Color (191.0f / 255.0f, 191.0f / 255.0f, 191.0f / 255.0f);
			notTodayLock.enabled = false;
			labelReceived.enabled = true;
			triggerdayTextLabel.gameObject.transform.parent.gameObject.SetActive (false);
		} else if (state == DayState.Today) {
			dayBackground.color = new Color (2.0f / 255.0f, 217.0f / 255.0f, 243.0f / 255.0f);
			notTodayLock.enabled = false;
			labelReceived.enabled = false;
			triggerdayTextLabel.id = "TODAY";
			triggerdayTextLabel.ApplyTextToUI ();
		} else if (state == DayState.Tomorrow) {
			dayBackground.color = new Color (191.0f / 255.0f, 191.0f / 255.0f, 191.0f / 255.0f);
			notTodayLock.enabled = true;
			labelReceived.enabled = false;
			triggerdayTextLabel.id = "TOMORROW";
			triggerdayTextLabel.ApplyTextToUI ();
		} else if (state == DayState.NotSoon) {
			dayBackground.color = new Color (191.0f / 255.0f, 191.0f / 255.0f, 191.0f / 255.0f);
			notTodayLock.enabled = true;
			labelReceived.enabled = false;
			triggerdayTextLabel.gameObject.transform.parent.gameObject.SetActive (false);
		}
	}

	public void ChargeReward ()
	{
		for (int i = 0; i < dailyRewardList.Length; i++) {
			// Every type other than Money, Spins and Life is cast numerically to ID_Spell, so TNT
			// through Spikes must keep the integer values of the matching ID_Spell entries; for
			// example, Mine (2) becomes (ID_Spell)2.
			if (dailyRewardList [i].type != TypeReward.Money
				&& dailyRewardList [i].type != TypeReward.Spins
				&& dailyRewardList [i].type != TypeReward.Life) {
				UserSaves.instance.AddCountSpell ((ID_Spell)dailyRewardList [i].type, dailyRewardList [i].count);
			} else if (dailyRewardList [i].type == TypeReward.Money) {
				UserSaves.instance.Money += dailyRewardList [i].count;
			} else if (dailyRewardList [i].type == TypeReward.Spins) {
				UserSaves.instance.Spins += dailyRewardList [i].count;
			} else if (dailyRewardList [i].type == TypeReward.Life) {
				UserSaves.instance.CountResurrection += dailyRewardList [i].count;
			}
		}
	}

	public enum DayState
	{
		Received,
		Today,
		Tomorrow,
		NotSoon
	}

	/// <summary>
	/// Member order matters because ChargeReward casts the spell entries to ID_Spell by their
	/// value.
	/// </summary>
	public enum TypeReward
	{
		TNT,
		FireJar,
		Mine,
		Battery,
		Wind,
		Ball,
		Storm,
		LightingHit,
		FireRain,
		Freeze,
		AirBombs,
		NuclearExplosion,
		Spikes,
		Money,
		Spins,
		Life
	}

	[System.Serializable]
	public struct DailyReward
	{
		public TypeReward type;
		public int count;
	}
}
