/*
 * Holds default texts for the settings menu: menu entries, the sound and vibrate toggles, the
 * logout confirmation, and the fields that make up a support request.
 */
using System;

namespace PokerKO.Configs
{
    public sealed class SettingsStrings : TransferObject
    {
        [Field(0)]
        public String RateUs = "RATE US";
        [Field(1)]
        public String Support = "SUPPORT";
        [Field(2)]
        public String HowToPlay = "HOW TO PLAY";
        [Field(3)]
        public String Tutorial = "TUTORIAL";
        [Field(4)]
        public String HandRanks = "HAND RANKS";
        [Field(5)]
        public String Settings = "SETTINGS";
        [Field(6)]
        public String Logout = "LOGOUT";
        [Field(7)]
        public String Sound = "SOUND";
        /// <summary>
        /// A single On label and a single Off label, not one pair per setting.
        /// </summary>
        [Field(8)]
        public String On = "ON";
        [Field(9)]
        public String Off = "OFF";
        [Field(10)]
        public String Vibrate = "VIBRATE";
        [Field(11)]
        public String About = "ABOUT";
        [Field(12)]
        public String TermsOfService = "TERMS OF SERVICE";

        [Field(13)]
        public String LogoutVeririficationWindowTitle = "LOGGING OUT";
        [Field(14)]
        public String LogoutVerificationWindowDescription = "Are you sure that you want to log out (your progress will be reset to local data)?";
        [Field(15)]
        public String LogoutVerificationWindowOkButton = "OK";
        [Field(16)]
        public String LogoutVerificationWindowCancelButton = "CANCEL";
        /// <summary>
        /// Holds an address rather than display text; the fields after it hold the subject and the
        /// per-line formats of a support message.
        /// </summary>
        [Field(17)]
        public String SupportEmail = "support@grandtable.example";
        [Field(18)]
        public String SupportSubject = "Support Request";
        /// <summary>
        /// Each of these formats takes one value; with 'X1' the model line reads 'Model : X1'.
        /// </summary>
        [Field(19)]
        public String SupportAppVersionFormat = "App version : {0}";
        [Field(20)]
        public String SupportDeviceModel = "Model : {0}";
        [Field(21)]
        public String SupportDeviceLanguage = "Language : {0}";
    }
}
