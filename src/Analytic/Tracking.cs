/*
 * Sends gameplay, currency, ad, purchase, menu and aircraft events to analytics through
 * Events.Log, and sets user properties through the FirebaseService instance. Each public logger
 * builds its parameters with Events.ParameterBuilder and passes them to the private Log, which
 * names the event after the lower-cased category. PrefData keeps per-level, per-ad and per-button
 * counters in PlayerPrefs. The ingame, ad and menu loggers raise the matching counter first and
 * then send the new count, so the first play of a level reports an entry of 1. Most loggers
 * swallow any exception they raise.
 */
using System;
using Sydelio;
using Sydelio.Common;
using UnityEngine;

namespace Analytic
{
	/// <summary>
	/// Static entry points for analytics, where enum member names, lower-cased, become event names
	/// and user property keys.
	/// </summary>
	public class Tracking
	{
		/// <summary>
		/// Tracking screen/ action
		/// </summary>
		public enum Category
		{
			/// <summary>
			/// Tracking Ingame
			/// </summary>
			Ingame,

			/// <summary>
			/// Tracking Currency
			/// </summary>
			Currency,

			/// <summary>
			/// Tracking Aircraft
			/// </summary>
			Aircraft,

			/// <summary>
			/// Tracking Reward_ads
			/// </summary>
			Reward_ads,

			/// <summary>
			/// Tracking Iap
			/// </summary>
			Iap,

			/// <summary>
			/// Tracking Menu
			/// </summary>
			Menu
		}

		/// <summary>
		/// The numeric values are set explicitly, so reordering the members keeps each one's
		/// number.
		/// </summary>
		public enum ItemType
		{
			Levelup3 = 0,
			Levelup5 = 1,
			Levelup10 = 2,
			Bomb = 3,

		}

		/// <summary>
		/// Tracking User Properties
		/// </summary>
		public enum UserProperties
		{
			/// <summary>
			/// Tracking UserId
			/// </summary>
			User_id,
			/// <summary>
			/// Sessions is set by TrackingSession with a total time, while Coin and Gem are set by
			/// LogCurrency with the current balance.
			/// </summary>
			Sessions,
			Coin,
			Gem
		}

		/// <summary>
		/// Ingame Tracking
		/// </summary>
		public static void LogIngame(int level, ModePlay mode, int wave, bool firstWin, bool win, bool revived, int ship, int drone, int card, int item, int bomb)
		{
			// The play counter is raised before the event is built, so entry includes this play: a
			// level's third play sends entry 3. Flags go out as 1 or 0.
			try
			{
				PrefData.TriggerLevelPlayed(level);
				Log(Category.Ingame,
					Events.ParameterBuilder.Create().Add("level", level).Add("mode", mode.ToString()).Add("wave", wave)
						.Add("firstWin", firstWin ? 1 : 0).Add("result", win ? 1 : 0).Add("entry", PrefData.TrackingPlayedTimes(level))
						.Add("revived", revived ? 1 : 0).Add("ship", ship).Add("drone", drone).Add("card", card).Add("item", item).Add("bomb", bomb));
			}
			catch (Exception e) { }
		}

		/// <summary>
		/// Currency Tracking
		/// </summary>
		public static void LogCurrency(int changeValue, CurrencyType currency, ChangeCurrencyArea area, string detail = "")
		{
			try
			{
				// The sign is split out, so change carries the magnitude and action is 0 for a
				// gain and 1 otherwise. For example, -50 sends change 50 with action 1, and 0
				// sends change 0 with action 1. Button is the area's text followed directly by
				// detail, with no separator.
				Log(Category.Currency,
					Events.ParameterBuilder.Create()
						.Add("change", Mathf.Abs(changeValue))
						.Add("type", (int)currency)
						.Add("action", changeValue > 0 ? 0 : 1)
						.Add("button", string.Format("{0}{1}", area, detail)));

				// After the event, the coin or gem balance is read from GameData and sent as a
				// user property. Other currency types send no property.
				if (currency == CurrencyType.Coin)
				{
					TrackingUserProperty(UserProperties.Coin, MonoService<GameData>.Instance.PlayerInfo.Gold.ToString());
				}
				else if (currency == CurrencyType.Gem)
				{
					TrackingUserProperty(UserProperties.Gem, MonoService<GameData>.Instance.PlayerInfo.Gem.ToString());
				}
			}
			catch (Exception e)
			{
			}
		}

		/// <summary>
		/// Reward Ads Tracking
		/// </summary>
		public static void LogRewardAds(string adsKey, bool watchSuccess)
		{
			try
			{
				// The per-ad counter and the all-ads total both rise on every call, whether or not
				// the watch succeeded. Quantity sends the per-ad count after the increment.
				PrefData.TriggerAdsWatched(adsKey);
				PrefData.TrackingAdsWatchedTotalTimes++;
				Log(Category.Reward_ads, Events.ParameterBuilder.Create().Add("id", adsKey).Add("result", watchSuccess ? 1 : 0).Add("quantity", PrefData.TrackingAdsWatchedTimes(adsKey)));
			}
			catch (Exception e)
			{
			}
		}

		/// <summary>
		/// Call this method when user buy iap from store
		/// </summary>
		/// <param name="key">Product Id or ProductIAPKey</param>
		public static void LogIAP(string key, int saleOffPercent = 0)
		{
			try
			{
				// Saleoff is sent as 0 when the caller gives no percentage.
				Log(Category.Iap, Events.ParameterBuilder.Create().Add("id", key).Add("saleoff", saleOffPercent));
			}
			catch (Exception e)
			{
			}
		}

		public static void LogMenuButton(MenuButton button)
		{
			// The counter is raised before logging, so quantity includes this click. The button is
			// sent by its numeric enum value. There is no try/catch here, so exceptions reach the
			// caller.
			PrefData.TriggerButtonClicked(button);
			Log(Category.Menu, Events.ParameterBuilder.Create().Add("id", (int)button).Add("quantity", PrefData.TrackingButtonClickedTimes(button)));
		}

		public static void LogAircraft(int aircraftId, bool isShip, int lvl)
		{
			try
			{
				// Type is 0 for a ship and 1 otherwise.
				Log(Category.Aircraft, Events.ParameterBuilder.Create().Add("id", aircraftId).Add("type", isShip ? 0 : 1).Add("level", lvl));
			}
			catch (Exception e)
			{

			}
		}

		private static void Log(Category category, Events.ParameterBuilder paramBuilder)
		{
			// The event name is the category's enum name lower-cased, so Reward_ads is sent as
			// reward_ads.
			Events.Log(category.ToString().ToLower(), paramBuilder);
		}

		public static void TrackingSession(float totalTime)
		{
			// The total time is sent as text under the sessions property.
			TrackingUserProperty(UserProperties.Sessions, totalTime.ToString());
		}

		public static void TrackingUserProperty(UserProperties key, string value)
		{
			try
			{
				// The key is the enum name lower-cased. Any exception from the service lookup or
				// the call is swallowed.
				MonoService<FirebaseService>.Instance.SetUserProperty(key.ToString().ToLower(), value);
			}
			catch (Exception e) { }
		}
	}

	/// <summary>
	/// Keeps counters and flags in PlayerPrefs. Keyed entries join a key name, an underscore and
	/// the level, ad key or button, so level 7's play count is stored under TrackingPlayedTimes_7.
	/// Missing entries read as 0, and each Trigger call reads the value and writes it back plus
	/// one.
	/// </summary>
	public class PrefData
	{
		private class Key
		{
			public const string TrackingPlayedTimes = "TrackingPlayedTimes";
			public const string TrackingAdsWatchedTimes = "TrackingAdsWatchedTimes";
			public const string TrackingAdsWatchedTotalTimes = "TrackingAdsWatchedTotalTimes";
			public const string TrackingButtonClickedTimes = "TrackingButtonClickedTimes";
			public const string TrackingFirstWin = "TrackingFirstWin";
			public const string TrackingPlayTotalTime = "TrackingPlayTotalTime";
		}

		public static bool TrackingFirstWin(int level)
		{
			// Returns true only when the stored value is exactly 1, which TriggerFirstWin writes.
			return PlayerPrefs.GetInt(string.Format("{0}_{1}", Key.TrackingFirstWin, level), 0) == 1;
		}

		public static void TriggerFirstWin(int level)
		{
			PlayerPrefs.SetInt(string.Format("{0}_{1}", Key.TrackingFirstWin, level), 1);
		}

		public static int TrackingPlayedTimes(int level)
		{
			return PlayerPrefs.GetInt(string.Format("{0}_{1}", Key.TrackingPlayedTimes, level), 0);
		}

		public static void TriggerLevelPlayed(int level)
		{
			PlayerPrefs.SetInt(string.Format("{0}_{1}", Key.TrackingPlayedTimes, level), TrackingPlayedTimes(level) + 1);
		}

		public static float TrackingPlayTotalTime
		{
			get { return PlayerPrefs.GetFloat(Key.TrackingPlayTotalTime, 0); }
			set { PlayerPrefs.SetFloat(Key.TrackingPlayTotalTime, value); }
		}

		public static int TrackingAdsWatchedTotalTimes
		{
			get { return PlayerPrefs.GetInt(Key.TrackingAdsWatchedTotalTimes, 0); }
			set { PlayerPrefs.SetInt(Key.TrackingAdsWatchedTotalTimes, value); }
		}

		public static int TrackingAdsWatchedTimes(string adsKey)
		{
			return PlayerPrefs.GetInt(string.Format("{0}_{1}", Key.TrackingAdsWatchedTimes, adsKey), 0);
		}

		public static void TriggerAdsWatched(string adsKey)
		{
			PlayerPrefs.SetInt(string.Format("{0}_{1}", Key.TrackingAdsWatchedTimes, adsKey), TrackingAdsWatchedTimes(adsKey) + 1);
		}

		public static int TrackingButtonClickedTimes(MenuButton buttonID)
		{
			// string.Format writes the button by its enum name, not by the number that
			// LogMenuButton sends.
			return PlayerPrefs.GetInt(string.Format("{0}_{1}", Key.TrackingButtonClickedTimes, buttonID), 0);
		}

		public static void TriggerButtonClicked(MenuButton buttonId)
		{
			PlayerPrefs.SetInt(string.Format("{0}_{1}", Key.TrackingButtonClickedTimes, buttonId), TrackingButtonClickedTimes(buttonId) + 1);
		}
	}
}
