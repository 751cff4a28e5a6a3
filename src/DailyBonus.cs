/*
 * Keeps a fixed table of five daily cash rewards and a login streak stored in PlayerPrefs as a day
 * counter plus the tick time of the last visit. GetActualDailyBonus compares that stored date with
 * today and returns the next streak day's bonus only when exactly one calendar day has passed.
 * ChangeActualDailyBonus then advances, resets or keeps the counter and stamps the current time.
 * Actual must be read before Change, because afterwards the stored date is today and Actual
 * returns null.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
 
public class DailyBonus {
	public int ID;
	public int RewardCash;

	public DailyBonus (int id, int rewardCash) {
		this.ID = id;
		this.RewardCash = rewardCash;
	}

	/// <summary>
	/// Equals the table size, so currently 5.
	/// </summary>
	public static int GetMaxDay () {
		return DailyBonuses.Count;
	}

	private static List<DailyBonus> _dailyBonuses;
	/// <summary>
	/// Built lazily on first access; IDs 1 to 5 pay 10, 15, 20, 35 and 50.
	/// </summary>
	public static List<DailyBonus> DailyBonuses {
		get {
			if (_dailyBonuses == null) {
				_dailyBonuses = new List<DailyBonus> ();
				_dailyBonuses.Add (new DailyBonus (1, 10));
				_dailyBonuses.Add (new DailyBonus (2, 15));
				_dailyBonuses.Add (new DailyBonus (3, 20));
				_dailyBonuses.Add (new DailyBonus (4, 35));
				_dailyBonuses.Add (new DailyBonus (5, 50));
			}

			return _dailyBonuses;
		}
	}

	private static DailyBonus GetDailyBonus (int id) {
		foreach (DailyBonus item in DailyBonuses) {
			if (item.ID == id) {
				return item;
			}
		}

		return null;
	}

	/// <summary>
	/// Any day outside 1 to 5, including 0 or negatives, falls back to the day 5 bonus; for example
	/// a stored counter of 7 asks for day 8 and gets 50 cash.
	/// </summary>
	public static DailyBonus GetDailyBonusByDay (int day) {		
		switch (day) {
		case 1:
			return GetDailyBonus (1);
		case 2:
			return GetDailyBonus (2);
		case 3:
			return GetDailyBonus (3);
		case 4:
			return GetDailyBonus (4);
		case 5:
			return GetDailyBonus (5);
		}
		return GetDailyBonus (5);
	}

	private static DateTime GetNow () {
		return DateTime.Now;
	}

	public static DailyBonus GetActualDailyBonus () {
		int days = PlayerPrefs.GetInt ("z_dailybonusdays", 0);
		string strLastDailyBonusTime = PlayerPrefs.GetString ("z_lastdailybonustime", System.String.Empty);
		// With no stored time, now is used, so dayDiff is 0 and a first visit yields no bonus.
		long lastDailyBonusTime = (strLastDailyBonusTime != System.String.Empty) ? long.Parse (strLastDailyBonusTime) : GetNow ().Ticks;
		DateTime last = new DateTime (lastDailyBonusTime);
		int dayDiff = GetDayDiff (last, GetNow ());
		// The counter holds days already claimed, so a stored 0 from yesterday gives day 1, 10
		// cash.
		if (dayDiff == 1) {
			return GetDailyBonusByDay (days + 1);
		}
		return null;
	}

	public static void ChangeActualDailyBonus () {
		int days = PlayerPrefs.GetInt ("z_dailybonusdays", 0);
		string strLastDailyBonusTime = PlayerPrefs.GetString ("z_lastdailybonustime", System.String.Empty);
		long lastDailyBonusTime = (strLastDailyBonusTime != System.String.Empty) ? long.Parse (strLastDailyBonusTime) : GetNow ().Ticks;
		DateTime last = new DateTime (lastDailyBonusTime);
		int dayDiff = GetDayDiff (last, GetNow ());

		// One day later extends the streak; a gap of two or more days, or a negative difference,
		// resets it to 0; the same day leaves it unchanged.
		if (dayDiff == 1) {
			PlayerPrefs.SetInt ("z_dailybonusdays", days + 1);
		} else if (dayDiff != 0) {
			PlayerPrefs.SetInt ("z_dailybonusdays", 0);
		}

		// When the clock reads earlier than the stored date, the stored time is kept and only the
		// counter is reset.
		if (dayDiff >= 0) {
			PlayerPrefs.SetString ("z_lastdailybonustime", GetNow ().Ticks.ToString ());
		}
	}

	/// <summary>
	/// Time of day is dropped before subtracting, so 23:59 and 00:01 on the next date give 1.
	/// </summary>
	public static int GetDayDiff (DateTime day, DateTime newDay) {
		DateTime origin = new DateTime (day.Year, day.Month, day.Day);
		DateTime current = new DateTime (newDay.Year, newDay.Month, newDay.Day);
		return (int)((current - origin).TotalDays);
	}
}
