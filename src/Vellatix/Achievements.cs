/*
 * Loads one Achievements asset from Resources that holds six lists of achievement assets, each
 * checked at its own game moment. Each public CheckAt call runs only while the game service is
 * logged in. It visits the entries not yet achieved, marks each one whose check passes and reports
 * its Android ID. Initialize subscribes to login success and also runs that handler at once. The
 * first handled success in a process does a one-time full check, but only on a device where the
 * stored migration flag is unset.
 */
namespace Vellatix
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

    public class Achievements : ScriptableObject
    {
        private const String SO_PATH = "Achievements";

		/// <summary>
		/// PlayerPrefs key set to 1 once the one-time full check has run; it persists across
		/// sessions.
		/// </summary>
		private const String MIGRATE_KEY = "A_WasMigrated";

		/// <summary>
		/// Static, so any login success after the first handled one in a process does nothing.
		/// </summary>
		private static Boolean isInitialized;

        private static Achievements instance;

        public List<Achievement> LevelEndList;

        public List<Achievement> MultiplayerLevelEndList;

        public List<Achievement> PositionLevelEndList;

        public List<Achievement> CharacterShopList;

        public List<Achievement> BikeShopList;

        public List<Achievement> SocialList;

        /// <summary>
        /// Loaded lazily from the Resources asset named Achievements; it stays null if no such
        /// asset exists.
        /// </summary>
        public static Achievements Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Resources.Load(SO_PATH, typeof(Achievements)) as Achievements;
                }

                return instance;
            }
        }

        private Boolean WasMigrated
        {
            get
            {
                return PlayerPrefs.GetInt(MIGRATE_KEY, 0) == 1;
            }

            set
            {
                PlayerPrefs.SetInt(MIGRATE_KEY, value ? 1 : 0);
                PlayerPrefs.Save();
            }
        }

        public static void Initialize()
        {
            // Also runs the handler now, which covers a login that succeeded before this
            // subscription.
            Social.GameNetwork.OnLoginSuccess += Instance.OnLoginSuccess;
            Instance.OnLoginSuccess();
        }

        /// <summary>
        /// Unlike the CheckAt methods, this does not test the login state first.
        /// </summary>
        public static void ForceSilenceCheck()
        {
            Instance.ForceCheck();
        }

        public static void CheckAtLevelEnd()
        {
            if (Social.IsGameLoggedIn)
            {
                Instance.CheckAchievements(Instance.LevelEndList, true);
            }
        }

        public static void CheckAtMultiplayerLevelEnd()
        {
            if (Social.IsGameLoggedIn)
            {
                Instance.CheckAchievements(Instance.MultiplayerLevelEndList, true);
            }
        }

        public static void CheckAtPositionLevelEnd(Int32 position)
        {
            if (Social.IsGameLoggedIn)
            {
                Instance.CheckAchievements(Instance.PositionLevelEndList, position, true);
            }
        }

        public static void CheckAtCharacterShop()
        {
            if (Social.IsGameLoggedIn)
            {
                Instance.CheckAchievements(Instance.CharacterShopList, true);
            }
        }

        public static void CheckAtBikeShop()
        {
            if (Social.IsGameLoggedIn)
            {
                Instance.CheckAchievements(Instance.BikeShopList, true);
            }
        }

        public static void CheckAtSocial()
        {
            if (Social.IsGameLoggedIn)
            {
                Instance.CheckAchievements(Instance.SocialList, true);
            }
        }

        private void OnLoginSuccess()
        {
            if (Social.IsGameLoggedIn && !isInitialized)
            {
                isInitialized = true;

                // The flag is saved before ForceCheck runs, so the full check is attempted only
                // once per device even if it throws partway.
                if (!WasMigrated)
                {
                    WasMigrated = true;
                    ForceCheck();
                }

                var list = new List<Achievement>();
                list.AddRange(this.LevelEndList);
                list.AddRange(this.MultiplayerLevelEndList);
                list.AddRange(this.PositionLevelEndList);
                list.AddRange(this.CharacterShopList);
                list.AddRange(this.BikeShopList);
                list.AddRange(this.SocialList);
            }
        }

		/// <summary>
		/// Checks every list except PositionLevelEndList, whose entries need a place number to
		/// check.
		/// </summary>
		private void ForceCheck()
		{
			Instance.CheckAchievements(Instance.LevelEndList, false);
			Instance.CheckAchievements(Instance.MultiplayerLevelEndList, false);
			Instance.CheckAchievements(Instance.CharacterShopList, false);
			Instance.CheckAchievements(Instance.BikeShopList, false);
			Instance.CheckAchievements(Instance.SocialList, false);
		}

        /// <summary>
        /// Filters to entries not yet achieved first, so each one is reported at most once while
        /// its IsAchieve flag stays true. IsAchieve is a field on the asset and is not written to
        /// PlayerPrefs here.
        /// </summary>
        private void CheckAchievements(List<Achievement> list, Boolean showToast)
        {
            list.FindAll((x) => !x.IsAchieve).ForEach((Achievement a) =>
            {
                if (a.Check())
                {
                    a.IsAchieve = true;
                    Social.ReportAchievement(a.AndroidId);
                }
            });
        }

        /// <summary>
        /// Same pass, but hands the place number to Check(Int32); entries that override only
        /// Check() return false here through the base class.
        /// </summary>
        private void CheckAchievements(List<Achievement> list, Int32 number, Boolean showToast)
        {
            list.FindAll((x) => !x.IsAchieve).ForEach((Achievement a) =>
            {
                if (a.Check(number))
                {
                    a.IsAchieve = true;
                    Social.ReportAchievement(a.AndroidId);
                }
            });
        }
    }
}
