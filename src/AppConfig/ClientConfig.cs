using System.Text.RegularExpressions;
using UnityEngine;

namespace AppConfig
{
    public static class ClientConfig
    {
        /// <summary>
        /// The logged-in user, filled from the login answers and kept up to date by the pushes and the
        /// games' answers; the IS_ACTIVE flags and FEE_OTP_MSG are the server's settings (UDT0).
        /// </summary>
        public static class UserInfo
        {
            public enum LoginType
            {
                GAME = 0,
                FACEBOOK = 1,
            }

            public static bool IS_LOGGED_IN;
            public static LoginType LOGIN_TYPE;
            public static long USER_ID;
            public static string USERNAME;
            public static string DISPLAY_NAME;
            public static string AVATAR;
            public static string PHONE;
            public static long CASH;
            public static long CASH_SAFE;
            public static int VIP;
            public static int VIP_POINT;
            public static int TOTAL_SPIN;
            public static bool IS_ACTIVE_EXCHANGE;
            public static bool IS_ACTIVE_AGENCY;
            public static bool IS_ACTIVE_VIPKON;
            public static string FEE_OTP_MSG;

            public static void ClearUserInfo()
            {
                IS_LOGGED_IN = false;
                LOGIN_TYPE = LoginType.GAME;
                USER_ID = 0;
                USERNAME = DISPLAY_NAME = AVATAR = PHONE = null;
                CASH = CASH_SAFE = 0;
                VIP = VIP_POINT = TOTAL_SPIN = 0;
            }
        }

        /// <summary>
        /// The game's sounds, on and off as the settings choose; the device plays them.
        /// </summary>
        public static class Sound
        {
            public enum SoundId
            {
                Background_Pokemon = 0,
                Slot_ItemMoving = 1,
                Slot_ItemMoved = 2,
                Slot_WinLines = 3,
                Slot_WinLine = 4,
            }

            static bool bgSound = true;
            static SoundId? loop;

            public static bool ENABLE = true;

            /// <summary>
            /// Turning the background sound off stops the looped sound; turning it on plays it again.
            /// </summary>
            public static bool ENABLE_BGSOUND
            {
                get { return bgSound; }
                set
                {
                    bgSound = value;
                    if (loop.HasValue) Debug.Log("Sound: " + loop.Value + (value ? " loops" : " stops"));
                }
            }

            public static void PlaySound(SoundId id)
            {
                if (ENABLE) Debug.Log("Sound: " + id);
            }

            public static void PlayLoopSound(SoundId id)
            {
                loop = id;
                if (ENABLE_BGSOUND) Debug.Log("Sound: " + id + " loops");
            }
        }

        public static class HardWare
        {
            /// <summary>
            /// The device's Android API level, read from the system's description ("... API-28"); 0
            /// elsewhere.
            /// </summary>
            public static int GetSDKLevel()
            {
                Match m = Regex.Match(SystemInfo.operatingSystem ?? string.Empty, @"API-(\d+)");
                return m.Success ? int.Parse(m.Groups[1].Value) : 0;
            }
        }
    }
}
