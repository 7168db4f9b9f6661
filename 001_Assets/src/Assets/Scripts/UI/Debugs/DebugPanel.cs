/*
 * In-game IMGUI debug overlay that captures every Unity log message into one growing string, shows
 * it in pages in a console view, writes it to a per-session file and offers it by mail. A single
 * "..." button cycles the panel through DebugPanelState. The middle state draws a grid of helper
 * buttons; these change local player data, ask the server to reset timers or gifts, switch
 * servers, or open result windows filled with sample data. The last state shows the console and
 * raises the UI blocker. LogCallback feeds _debugLog and the page-follow flag, which DrawConsole
 * reads on each OnGUI pass, and warnings and errors tint the main button through the shared cached
 * style.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Facebook.Unity;
using JetBrains.Annotations;
using SyroLio.Core;
using SyroLio.Core.InitializationStrategy;
using SyroLio.Data;
using SyroLio.Data.Serialization;
using SyroLio.UI;
using SyroLio.UI.Commands;
using PokerKO.Configs;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Messages;
using PokerKO.Net.Messages.Debug;
using PokerKO.Net.Messages.Tournaments;
using PokerKO.States;
using PokerKO.TO;
using PokerKO.UI.Components;
using PokerKO.UI.Game;
using PokerKO.UI.Game.Components;
using PokerKO.UI.Lobby;
using PokerKO.UI.Lobby.Components.HourlyBonus;
using PokerKO.UI.Tournament;
using PokerKO.UI.Tournament.Components;
using PokerKO.UI.Tournament.Components.TournamentResult;
using UnityEngine;

namespace PokerKO.UI.Debugs
{
    /// <summary>
    /// Single instance through MonoSingleton; OnStart and OnReleaseResources override base hooks to
    /// add and remove the log subscription.
    /// </summary>
    [CustomInitializedMono]
    public class DebugPanel : MonoSingleton<DebugPanel>
    {
        /// <summary>
        /// Screen width the inner button font is scaled against: 12 at 1024 px wide, 24 at 2048.
        /// </summary>
        private const int kReferenceScreenWidth = 1024;
        /// <summary>
        /// Used as the number of log lines per console page in SplitByCountRows, and also in the
        /// width of the panel box in OnGUI.
        /// </summary>
        private const int kMaxCountLogSymbols = 100;

        /// <summary>
        /// The numeric order matters: OnGUI advances the state by adding one to its int value, so
        /// the button steps Deactivate, ShowHelpers, Activate and back to Deactivate.
        /// </summary>
        public enum DebugPanelState
        {
            Deactivate = 0,
            ShowHelpers = 1,
            Activate = 2
        }

        /// <summary>
        /// Backing field for State; change it through the property so the blocker and the helper
        /// object follow.
        /// </summary>
        DebugPanelState _state;

        /// <summary>
        /// Page chosen with the tab buttons; Console is the only value.
        /// </summary>
        DebugPanelPage _currentPage;

        /// <summary>
        /// Scroll position of the console view, kept between OnGUI calls.
        /// </summary>
        Vector2 _scroll;

        /// <summary>
        /// Optional object shown only while helpers are visible; the State setter toggles it only
        /// when it is not null.
        /// </summary>
        private GameObject _nguiDebug;
        /// <summary>
        /// Index of the console page being shown; DrawConsole clamps it to the current page count
        /// every frame.
        /// </summary>
        private int _page;
        /// <summary>
        /// When set, the next DrawConsole jumps to the last page and clears it, so new lines stay
        /// in view for a user already reading the end.
        /// </summary>
        private bool _needMoveToEnd;
        /// <summary>
        /// Cached style of the main button; it carries the warning or error tint, so it has to
        /// persist between frames.
        /// </summary>
        private GUIStyle _buttonStyle;

        enum DebugPanelPage
        {
            Console = 0
        }

        /// <summary>
        /// Captured once when the panel is created and used in the log file name, so every save in
        /// one session rewrites the same file.
        /// </summary>
        readonly DateTime _sessionTime = DateTime.Now;
        /// <summary>
        /// Whole captured log as one string; each entry is the log type, a newline, the message
        /// and, for non-Log types, the stack trace, each part ending in a newline.
        /// </summary>
        string _debugLog = string.Empty;

        /// <summary>
        /// The threaded log event may be raised from threads other than the main one, so messages
        /// logged off the main thread also reach LogCallback.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            Application.logMessageReceivedThreaded += LogCallback;
        }

        /// <summary>
        /// Removes the handler added in OnStart so the event no longer calls into this panel after
        /// its resources are released.
        /// </summary>
        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            Application.logMessageReceivedThreaded -= LogCallback;
        }

        /// <summary>
        /// Setting Activate shows the UI blocker and leaving Activate hides it, each only on that
        /// transition, so setting the same value again does not repeat the blocker call.
        /// </summary>
        public DebugPanelState State
        {
            get
            {
                return _state;
            }
            set
            {
                if(_state == DebugPanelState.Activate && value != DebugPanelState.Activate)
                {
                    UIManager.HideBlocker();
                }
                if(_state != DebugPanelState.Activate && value == DebugPanelState.Activate)
                {
                    UIManager.ShowBlocker();
                }
                _state = value;
                // Every set requests a jump to the last console page, so opening the console
                // starts at the newest entries.
                _needMoveToEnd = true;

                if(null != _nguiDebug)
                {
                    _nguiDebug.SetActive(_state == DebugPanelState.ShowHelpers);
                }
            }
        }

        /// <summary>
        /// Creates the style from GUI.skin, which is only usable during OnGUI, on first call and
        /// then reuses it so the tint set through ButtonColor survives.
        /// </summary>
        private GUIStyle GetMainButtonStyle()
        {
            if(_buttonStyle == null)
            {
                _buttonStyle = new GUIStyle(GUI.skin.button);
            }
            return _buttonStyle;
        }

        /// <summary>
        /// Builds a fresh white-text style on each call; the font size follows screen width, e.g.
        /// 800 px wide gives (int)(12 * 800 / 1024) = (int)9.375 = 9.
        /// </summary>
        private GUIStyle GetInnerButtonsStyle()
        {
            return new GUIStyle(GUI.skin.button)
            {
                normal = { textColor = Color.white },
                active = { textColor = Color.white },
                focused = { textColor = Color.white },
                hover = { textColor = Color.white },
                fontSize = (int)(12 * (((float)Screen.width) / kReferenceScreenWidth))
            };
        }

        /// <summary>
        /// Tint of the main button in all four button states. Until the first OnGUI has created the
        /// style, reads return white and writes are dropped.
        /// </summary>
        private Color ButtonColor
        {
            get
            {
                return _buttonStyle != null ? _buttonStyle.normal.textColor : Color.white;
            }
            set {
                if(_buttonStyle != null) {
                    _buttonStyle.normal.textColor = value;
                    _buttonStyle.active.textColor = value;
                    _buttonStyle.focused.textColor = value;
                    _buttonStyle.hover.textColor = value;
                }
            }
        }

        /// <summary>
        /// Runs on each IMGUI pass. The main button sits at the left edge, 27% of the screen height
        /// above the bottom, 0.1 × height wide and 0.06 × height tall.
        /// </summary>
        void OnGUI()
        {
            var kbuttonSize = 0.05f;
            if (
                GUI.Button(
                    new Rect(0, Screen.height - Screen.height * .27f, Screen.height * kbuttonSize * 2,
                        Screen.height * kbuttonSize * 1.2f),
                    "...", GetMainButtonStyle()))
            {
                // From Activate the increment gives the out-of-range value 3; the setter hides the
                // blocker on leaving Activate, then the state is reset to Deactivate and
                // HideBlocker is called once more.
                var previousState = State;
                State = (DebugPanelState)((int)previousState + 1);
                if (previousState >= DebugPanelState.Activate)
                {
                    State = DebugPanelState.Deactivate;
                    UIManager.HideBlocker();
                }
            }
            // While helpers are shown the blocker is requested on every pass, not just when the
            // state is entered.
            if(State == DebugPanelState.ShowHelpers)
            {
                DrawHelpers();
                UIManager.ShowBlocker();
            }

            // Everything below is drawn only in Activate.
            if(State != DebugPanelState.Activate)
                return;
			
            var width = Screen.width;
            var height = Screen.height;
            // Background box and a tab row for choosing the page; the console itself is drawn by
            // DrawConsole below, in its own area.
            GUI.Box(new Rect(50, 40, width - kMaxCountLogSymbols, height - 50), "Debug Panel");
            GUILayout.BeginArea(new Rect(60, 60, width - 120, height - 200));
            {
                GUILayout.BeginHorizontal();
                if (GUILayout.Button("Console"))
                    _currentPage = DebugPanelPage.Console;
                GUILayout.EndHorizontal();
            }
            GUILayout.EndArea();

            switch (_currentPage)
            {
                case DebugPanelPage.Console:

                    DrawConsole(width, height);
                    break;
            }
        }


        /// <summary>
        /// Handler for every log message. Plain Log entries keep only the message; other types also
        /// keep the stack trace, except messages containing the serialization-layout text, which
        /// are neither stored nor saved.
        /// </summary>
        void LogCallback(string condition, string stackTrace, LogType type)
        {
            if(type == LogType.Log)
            {
                _debugLog += type + ":\n" + condition + "\n";
            } else
            {
                var needSave = !condition.Contains("A script behaviour has a different serialization layout when loading.");
                if(needSave)
                {
                    _debugLog += type + ":\n" + condition + "\n" + stackTrace + "\n";
                }

                // A warning turns the main button yellow only if an earlier error has not already
                // made it red; red stays until Clear.
                if(type == LogType.Warning && ButtonColor != Color.red)
                {
                    ButtonColor = Color.yellow;
                }

                // Inside this branch the type is never Log, so any type other than Warning (error,
                // assert, exception) sets red.
                if(type != LogType.Log && type != LogType.Warning)
                {
                    ButtonColor = Color.red;
                }

                // Each stored non-Log entry rewrites the session's log file at once, so the file
                // holds that entry even if the app stops right after.
                if(needSave)
                {
                    SaveLogs();
                }
            }
            // Keeps following the end only if the user is on what is now the last page; e.g. once
            // the log spans pages 0 to 2, a user reading page 1 is left there.
            _needMoveToEnd = _page == SplitByCountRows(_debugLog, kMaxCountLogSymbols).Length - 1;
        }

        /// <summary>
        /// Cuts the text into pages of splitCountRows lines, the last page holding the rest: 250
        /// lines at 100 per page give ceil(2.5) = 3 pages of 100, 100 and 50 lines. Because the log
        /// ends with a newline, the empty piece after it counts as a line. An empty string still
        /// yields one empty page.
        /// </summary>
        private string[] SplitByCountRows(string strValue, int splitCountRows)
        {
            string[] lines = strValue.Split('\n');
            var countLines = (int)Mathf.Ceil((float)lines.Length / splitCountRows);
            // Guarantees at least one page, so pages.Length - 1 is never negative for the callers
            // that index or clamp with it.
            countLines = Mathf.Max(1, countLines);
            string[] newStrArray = new string[countLines];
            for(int i = 0; i < countLines; i++)
            {
                newStrArray[i] = string.Join("\n", lines, i * splitCountRows, Mathf.Min(splitCountRows, lines.Length - i * splitCountRows));
            }
            return newStrArray;
        }

        /// <summary>
        /// Draws the current page inside a scroll view, then the paging, Clear and Send mail
        /// buttons at fixed offsets from the bottom-right corner. The page list is rebuilt from
        /// _debugLog on every call.
        /// </summary>
        void DrawConsole(float width, float height)
        {
            GUILayout.BeginArea(new Rect(60, 80, width - 120, height - 100));
            _scroll = GUILayout.BeginScrollView(_scroll);
            string[] pages = SplitByCountRows(_debugLog, kMaxCountLogSymbols);
            // A pending jump requested by the State setter or LogCallback is used once and then
            // cleared.
            if (_needMoveToEnd)
            {
                _needMoveToEnd = false;
                _page = pages.Length - 1;
            }
            // Clamping covers a shrinking page count, e.g. after Clear leaves a single page while
            // _page was still 3.
            _page = Mathf.Clamp(_page, 0, pages.Length - 1);
            GUILayout.Label(pages[_page]);
            GUILayout.EndScrollView();
            GUILayout.EndArea();
            const float buttonWidth = 80f;
            const float buttonHeight = 60f;
            // Previous and Next are drawn only when a page exists in that direction.
            if(_page > 0 && GUI.Button(new Rect(width - 160, height - 340, buttonWidth, buttonHeight), "Previous"))
                _page--;
            if(_page < pages.Length - 1 && GUI.Button(new Rect(width - 160, height - 240, buttonWidth, buttonHeight), "Next"))
                _page++;
            // Clear also resets the button tint, ending the warning or error signal until the next
            // such message.
            if(GUI.Button(new Rect(width - 160, height - 150, buttonWidth, buttonHeight), "Clear"))
            {
                ButtonColor = Color.white;
                _debugLog = string.Empty;
            }

            if(GUI.Button(new Rect(width - 160, height - 70, buttonWidth, buttonHeight), "Send mail"))
            {
                // Copies the whole log to the clipboard through a temporary TextEditor, and saves
                // it, before opening the mail client.
                var te = new TextEditor { text = _debugLog };
                te.SelectAll();
                te.Copy();

                SaveLogs();

                var mail = string.Format("mailto:?subject=Logs&body={0}", WWW.EscapeURL(_debugLog).Replace("+", "%20"));
                Application.OpenURL(mail);
            }
        }

        /// <summary>
        /// Writes the full log to a file in the Documents storage path, creating the folder when
        /// needed. The name is built from the session start date and time with '/' and ':' replaced
        /// by '_', which file names cannot contain; File.CreateText replaces an existing file, so
        /// it always holds the latest full log.
        /// </summary>
        public void SaveLogs()
        {
            var path = Config<AppModel, JSonSerializationPolicy, UnityPathResolver, StorageType>.GetPath(StorageType.Documents);
            if(!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            path = Path.Combine(path,
                string.Format("log{0}__({1}).txt", _sessionTime.ToShortDateString().Replace("/", "_"),
                    _sessionTime.ToShortTimeString().Replace(":", "_")));
            using(var writer = File.CreateText(path))
            {
                writer.Write(_debugLog);
            }
            MonoLog.Log(MonoLogChannel.Configs, "Saving log " + path);
        }

        /// <summary>
        /// Returns true on the frame the helper button at slot i is clicked. Slots fill columns of
        /// six upward from 30% of the screen height above the bottom: column = floor(i / 6), row =
        /// i mod 6 + 1. With height 1000 and i = 7, buttons are 100 tall and 200 wide; column 1 is
        /// at x = 210 and row 2 at y = 1000 − 200 − 300 − 20 = 480.
        /// </summary>
        private bool DrawButton(string message, int i)
        {
            var kbuttonSize = 0.05f;
            var kbuttonHeight = Screen.height * kbuttonSize * 2;
            var kbuttonWidth = Screen.height * kbuttonSize * 4;
            var kPaddingYBetweenButton = 10f;

            var kButtonOffsetY = Screen.height * 0.3f;
            var xPos = Mathf.Floor(i / 6.0f) * kbuttonWidth + kPaddingYBetweenButton * Mathf.Floor(i / 6.0f);
            i = i - Mathf.FloorToInt(i / 6.0f) * 6 + 1;
            return GUI.Button(new Rect(xPos, Screen.height - kbuttonHeight * i - kButtonOffsetY - kPaddingYBetweenButton * i,
                kbuttonWidth, kbuttonHeight), message, GetInnerButtonsStyle());
        }

        /// <summary>
        /// Uses the same slot as DrawButton but is 70% as tall (0.07 instead of 0.1 of the screen
        /// height), leaving a gap below it within the slot.
        /// </summary>
        private bool DrawHalfSizedButton(string message, int i)
        {
            var kbuttonSize = 0.05f;
            var kbuttonHeight = Screen.height * kbuttonSize * 2;
            var kbuttonSmallHeight = Screen.height * kbuttonSize * 1.4f;
            var kbuttonWidth = Screen.height * kbuttonSize * 4;
            var kPaddingYBetweenButton = 10f;

            var kButtonOffsetY = Screen.height * 0.3f;
            var xPos = Mathf.Floor(i / 6.0f) * kbuttonWidth + kPaddingYBetweenButton * Mathf.Floor(i / 6.0f);
            i = i - Mathf.FloorToInt(i / 6.0f) * 6 + 1;
            return GUI.Button(new Rect(xPos, Screen.height - kbuttonHeight * i - kButtonOffsetY - kPaddingYBetweenButton * i,
                kbuttonWidth, kbuttonSmallHeight), message, GetInnerButtonsStyle());
        }

        /// <summary>
        /// Draws an editable text field in slot i, 0.065 × height below the slot's top and 0.035 ×
        /// height tall, and returns the text as edited this frame; a caller must pass the result
        /// back in to keep the edit.
        /// </summary>
        private string DrawLabel(string message, int i)
        {
            var kbuttonSize = 0.05f;
            var kbuttonHeight = Screen.height * kbuttonSize * 2;
            var kbuttonSmallHeight = Screen.height * kbuttonSize * .7f;
            var kbuttonWidth = Screen.height * kbuttonSize * 4;
            var kPaddingYBetweenButton = 10f;

            var kButtonOffsetY = Screen.height * 0.3f;
            var xPos = Mathf.Floor(i / 6.0f) * kbuttonWidth + kPaddingYBetweenButton * Mathf.Floor(i / 6.0f);
            i = i - Mathf.FloorToInt(i / 6.0f) * 6 + 1;
            return GUI.TextField(new Rect(xPos,
                Screen.height - kbuttonHeight * i - kButtonOffsetY - kPaddingYBetweenButton * i +
                Screen.height * kbuttonSize * 1.3f, kbuttonWidth, kbuttonSmallHeight), message);
        }

        /// <summary>
        /// Waits for the end of the frame so ReadPixels copies the fully rendered screen, then
        /// encodes it as PNG and posts it as the "image" field of a form to me/photos through
        /// FB.API.
        /// </summary>
        IEnumerator TakeScreenshot()
        {
            yield return new WaitForEndOfFrame();

            int width = Screen.width;
            int height = Screen.height;
            var tex = new Texture2D( width, height, TextureFormat.RGB24, false );
            tex.ReadPixels( new Rect( 0, 0, width, height ), 0, 0 );
            tex.Apply();
            byte[] screenshot = tex.EncodeToPNG();

            var wwwForm = new WWWForm();
            wwwForm.AddBinaryData("image", screenshot, "Screenshot.png");
            FB.API("me/photos", HttpMethod.POST, null, wwwForm);
        }

        /// <summary>
        /// Draws the helper grid. Each button takes the next slot through i++, and the
        /// scene-specific groups only take slots while their scene is current, so the buttons after
        /// them shift with the scene. Direct changes to AppModel fields are followed by SetChanged.
        /// </summary>
        void DrawHelpers()
        {
            var i = 0;
            if(DrawButton("Reset gifts cooldown", i++))
            {
                // Server-side resets all go through one ChangeServerSettings message with the
                // matching flag set.
                PokerApp.Instance.Execute(OperationCode.ChangeServerSettings,
                    new ChangeServerSettingsMessage { ResetGiftsCooldown = true });
            }
            if(DrawButton("Reset gifts", i++))
            {
                PokerApp.Instance.Execute(OperationCode.ChangeServerSettings,
                    new ChangeServerSettingsMessage { ResetGifts = true });
            }
            if(DrawButton("Reset challenges", i++))
            {
                PokerApp.Instance.Execute(OperationCode.ChangeServerSettings,
                    new ChangeServerSettingsMessage { ResetChallenges = true });
            }

            // Switching servers stores the new address in the model, saves it, re-runs the login
            // state and reloads the lobby; the test server button does the same with its own
            // address.
            if (DrawButton("Live server", i++))
            {
                AppModel.Instance.ServerUrl = "live.pokerserver.example:5055";
                AppModel.Instance.Save();
                AppController.Instance.ApplyLoginState();

                UIManager.Load(typeof(LobbySceneController));
            }
            if (DrawButton("Test server", i++))
            {
                AppModel.Instance.ServerUrl = "test.pokerserver.example:5055";
                AppModel.Instance.Save();
                AppController.Instance.ApplyLoginState();

                UIManager.Load(typeof(LobbySceneController));
            }
            if(DrawButton("Reset daily bonus", i++))
            {
                PokerApp.Instance.Execute(OperationCode.ChangeServerSettings,
                    new ChangeServerSettingsMessage { ResetDailyBonusTimer = true });
                AppController.Instance.ApplyLoginState();
                UIManager.Load(typeof(LobbySceneController));
            }
            if(DrawButton("Reset Model", i++))
            {
                // Deletes the saved model file under the persistent data path, clears the player
                // id held in memory and restarts the state machine from AppInitializeState.
                var folder = Application.persistentDataPath;
                var filePath = Path.Combine(folder, Config<AppModel, JSonSerializationPolicy, UnityPathResolver, StorageType>.GetNameWithExtension("model"));
                File.Delete(filePath);
                AppModel.Instance.PlayerFBID = null;
                AppController.Instance.StateMachine.ApplyState<AppInitializeState>();
                UIManager.Load(typeof(LobbySceneController));
            }
            if(DrawHalfSizedButton("Add 1k chips", i++))
            {
                AddChipsToUser(1000);
            }
            if(DrawHalfSizedButton("Remove 1k chips", i++))
            {
                AddChipsToUser(-1000);
            }
            if(DrawHalfSizedButton("Add 10k chips", i++))
            {
                AddChipsToUser(10000);
            }
            if(DrawHalfSizedButton("Add 100k chips", i++))
            {
                AddChipsToUser(100000);
            }
            if(DrawHalfSizedButton("Remove 10k chips", i++))
            {
                AddChipsToUser(-10000);
            }
            if(DrawHalfSizedButton("Set 0 chips", i++))
            {
                // Adds the negative of the current balance, so AddChipsToUser lands on exactly 0.
                AddChipsToUser(-AppModel.Instance.PlayerProfile.Stats.Chips);
            }
            if(DrawHalfSizedButton("Add 1 level", i++))
            {
                AddLevelToUser(1);
            }
            if(DrawHalfSizedButton("Remove 1 level", i++))
            {
                AddLevelToUser(-1);
            }
            if(DrawHalfSizedButton("Add 5 levels", i++))
            {
                AddLevelToUser(5);
            }
            if(DrawHalfSizedButton("Remove 5 levels", i++))
            {
                AddLevelToUser(-5);
            }
            if(DrawHalfSizedButton("Load configs", i++))
            {
                AppModel.Instance.ConfigsLoaded = false;
                AppModel.Instance.SetChanged();
                AppController.Instance.ApplyLoginState();
            }
            if(DrawHalfSizedButton("Skip tutorial", i++))
            {
                AppModel.Instance.TutorialFinished = true;
                AppModel.Instance.SetChanged();
                AddLevelToUser(1);
                UIManager.Load(typeof(LobbySceneController));
            }
            // The hourly bonus helpers appear only in the lobby, whose view exposes the hourly
            // bonus controller.
            if(UIManager.CurrentSceneController is LobbySceneController)
            {
                if(DrawButton("Hourly Bonus", i++))
                {
                    // Each variant puts the bonus controller into StateCommand, sets the next
                    // bonus time to now plus its delay (3 seconds here, 110, 101, 99 or 83 minutes
                    // in the others), reassigns the same model so the Model setter runs again, and
                    // asks the server to reset its hourly timer.
                    var sceneController = UIManager.CurrentSceneController as LobbySceneController;
                    sceneController.View.HourlyBonusController.StateMachine.ApplyState<StateCommand>();
                    var model = sceneController.View.HourlyBonusController.Model as HourlyBonusData;
                    model.SetNextBonusTime(DateTime.UtcNow.Add(new TimeSpan(0,0,3)));
                    sceneController.View.HourlyBonusController.Model = sceneController.View.HourlyBonusController.Model;
                    PokerApp.Instance.Execute(OperationCode.ChangeServerSettings,
                        new ChangeServerSettingsMessage { ResetHourlyBonusTimer = true });
                }
                if(DrawButton("Hourly Bonus 110", i++))
                {
                    var sceneController = UIManager.CurrentSceneController as LobbySceneController;
                    sceneController.View.HourlyBonusController.StateMachine.ApplyState<StateCommand>();
                    var model = sceneController.View.HourlyBonusController.Model as HourlyBonusData;
                    model.SetNextBonusTime(DateTime.UtcNow.Add(new TimeSpan(0,0,110*60)));
                    sceneController.View.HourlyBonusController.Model = sceneController.View.HourlyBonusController.Model;
                    PokerApp.Instance.Execute(OperationCode.ChangeServerSettings,
                        new ChangeServerSettingsMessage { ResetHourlyBonusTimer = true });
                }
                if(DrawButton("Hourly Bonus 101", i++))
                {
                    var sceneController = UIManager.CurrentSceneController as LobbySceneController;
                    sceneController.View.HourlyBonusController.StateMachine.ApplyState<StateCommand>();
                    var model = sceneController.View.HourlyBonusController.Model as HourlyBonusData;
                    model.SetNextBonusTime(DateTime.UtcNow.Add(new TimeSpan(0,0,101*60)));
                    sceneController.View.HourlyBonusController.Model = sceneController.View.HourlyBonusController.Model;
                    PokerApp.Instance.Execute(OperationCode.ChangeServerSettings,
                        new ChangeServerSettingsMessage { ResetHourlyBonusTimer = true });
                }
                if(DrawButton("Hourly Bonus 99", i++))
                {
                    var sceneController = UIManager.CurrentSceneController as LobbySceneController;
                    sceneController.View.HourlyBonusController.StateMachine.ApplyState<StateCommand>();
                    var model = sceneController.View.HourlyBonusController.Model as HourlyBonusData;
                    model.SetNextBonusTime(DateTime.UtcNow.Add(new TimeSpan(0,0,99*60)));
                    sceneController.View.HourlyBonusController.Model = sceneController.View.HourlyBonusController.Model;
                    PokerApp.Instance.Execute(OperationCode.ChangeServerSettings,
                        new ChangeServerSettingsMessage { ResetHourlyBonusTimer = true });
                }
                if(DrawButton("Hourly Bonus 83", i++))
                {
                    var sceneController = UIManager.CurrentSceneController as LobbySceneController;
                    sceneController.View.HourlyBonusController.StateMachine.ApplyState<StateCommand>();
                    var model = sceneController.View.HourlyBonusController.Model as HourlyBonusData;
                    model.SetNextBonusTime(DateTime.UtcNow.Add(new TimeSpan(0,0,83*60)));
                    sceneController.View.HourlyBonusController.Model = sceneController.View.HourlyBonusController.Model;
                    PokerApp.Instance.Execute(OperationCode.ChangeServerSettings,
                        new ChangeServerSettingsMessage { ResetHourlyBonusTimer = true });
                }
            }
            if(DrawHalfSizedButton("Slow build", i++))
            {
                AppModel.Instance.IsFastBuild = false;
                AppModel.Instance.SetChanged();
            }
            if(DrawHalfSizedButton("Fast build", i++))
            {
                AppModel.Instance.IsFastBuild = true;
                AppModel.Instance.SetChanged();
            }
            // Opens a quick-play result window built from sample data: both sides use the player's
            // own profile and the same two-pair hand of aces and fours with a king, with a 4–1
            // score; the PERFECT variant differs only in its 5–0 score.
            if(DrawHalfSizedButton("GAME RESULT", i++))
            {
                PopUpController.Instance.CloseAllWindows();
                PopUpController.Instance.CreateOverlayWindowWithModel<NormalGameResultWindowController>(new GameResultWindowModel(
                    new GameResultUserStats(AppModel.Instance.PlayerProfile, new HandRank(new List<Card>
                        {
                            new Card(CardSuit.Clubs, CardNumber.Ace),
                            new Card(CardSuit.Hearts, CardNumber.Ace),
                            new Card(CardSuit.Spades, CardNumber.Four),
                            new Card(CardSuit.Diamonds, CardNumber.Four),
                            new Card(CardSuit.Clubs, CardNumber.King)
                        })),
                    new GameResultUserStats(AppModel.Instance.PlayerProfile, new HandRank(new List<Card>
                        {
                            new Card(CardSuit.Clubs, CardNumber.Ace),
                            new Card(CardSuit.Hearts, CardNumber.Ace),
                            new Card(CardSuit.Spades, CardNumber.Four),
                            new Card(CardSuit.Diamonds, CardNumber.Four),
                            new Card(CardSuit.Clubs, CardNumber.King)
                        })),
                        new GameOverMessage
                        {
                            UserScore = 4,
                            OpponentScore = 1,
                            Person = GameFactory.CreatePersonFromUser(AppModel.Instance.PlayerProfile),
                            UserHighestHand = new HandRankTO(new HandRank()),
                            OpponentHighestHand = new HandRankTO(new HandRank()),
                            ChipReward = 1000000,
                            JokerReward = 1,
                            ExperiencePoints = 255
                        },
                        new MatchSettings(AppModel.Instance.PlayerProfile, GameType.QuickPlay, false, 5000, new int[0], 3),
                        GameType.QuickPlay, AppModel.Instance.GameSettings, true, false, 10000));
            }
            if(DrawHalfSizedButton("PERFECT GAME RESULT", i++))
            {
                PopUpController.Instance.CloseAllWindows();
                PopUpController.Instance.CreateOverlayWindowWithModel<NormalGameResultWindowController>(new GameResultWindowModel(
                    new GameResultUserStats(AppModel.Instance.PlayerProfile, new HandRank(new List<Card>
                        {
                            new Card(CardSuit.Clubs, CardNumber.Ace),
                            new Card(CardSuit.Hearts, CardNumber.Ace),
                            new Card(CardSuit.Spades, CardNumber.Four),
                            new Card(CardSuit.Diamonds, CardNumber.Four),
                            new Card(CardSuit.Clubs, CardNumber.King)
                        })),
                    new GameResultUserStats(AppModel.Instance.PlayerProfile, new HandRank(new List<Card>
                        {
                            new Card(CardSuit.Clubs, CardNumber.Ace),
                            new Card(CardSuit.Hearts, CardNumber.Ace),
                            new Card(CardSuit.Spades, CardNumber.Four),
                            new Card(CardSuit.Diamonds, CardNumber.Four),
                            new Card(CardSuit.Clubs, CardNumber.King)
                        })),
                    new GameOverMessage
                    {
                        UserScore = 5,
                        OpponentScore = 0,
                        Person = GameFactory.CreatePersonFromUser(AppModel.Instance.PlayerProfile),
                        UserHighestHand = new HandRankTO(new HandRank()),
                        OpponentHighestHand = new HandRankTO(new HandRank()),
                        ChipReward = 1000000,
                        JokerReward = 1,
                        ExperiencePoints = 255
                    }, new MatchSettings(AppModel.Instance.PlayerProfile, GameType.QuickPlay, false, 5000, new int[0], 3),
                    GameType.QuickPlay, AppModel.Instance.GameSettings, true, false, 10000));
            }
            // After a two-second TimeCommand on this object, its responder opens a tournament
            // result window for the same sample tournament; RING UNLOCK and TOURNAMENT WIN differ
            // only in the ring Progress, 0 versus 2.
            if(DrawHalfSizedButton("RING UNLOCK", i++))
            {
                MonoCommand.ExecuteOn<TimeCommand>(this.gameObject, 2f).AsyncToken.AddResponder(
                    new Responder<StateCommand>(
                        (StateCommand responseCommand) =>
                        {
                            // Runs when the timer command responds, two seconds after the click,
                            // not in the OnGUI pass that handled it.
                            PopUpController.Instance.CloseAllWindows();
                            PopUpController.Instance.CreateOverlayWindowWithModel<TournamentResultWindowController>(new TournamentResultWindowModel(GameType.GoldenDragonCasino,
                                new TournamentResultMessage
                                {
                                    ChipReward = 20000,
                                    ExperiencePoints = 200,
                                    UserHighestHandRank = new HandRankTO(new HandRank()),
                                    Person = GameFactory.CreatePersonFromUser(AppModel.Instance.PlayerProfile),
                                    IsFinished = true,
                                    Tournament = PokerKO.Domain.Tournament.Create(GameType.GoldenDragonCasino, 8),
                                    Profile = new PersonProfile
                                    {
                                        Rings = new[]
                                        {
                                            new TournamentRing
                                            {
                                                Type = GameType.GoldenDragonCasino,
                                                Level = 4,
                                                Progress = 0
                                            }
                                        }
                                    }
                                }, AppModel.Instance.PlayerProfile, AppModel.Instance.GameSettings, true));
                        }));
            }
            if(DrawHalfSizedButton("TOURNAMENT WIN", i++))
            {
                MonoCommand.ExecuteOn<TimeCommand>(this.gameObject, 2f).AsyncToken.AddResponder(
                    new Responder<StateCommand>(
                        (StateCommand responseCommand) =>
                        {
                            PopUpController.Instance.CloseAllWindows();
                            PopUpController.Instance.CreateOverlayWindowWithModel<TournamentResultWindowController>(new TournamentResultWindowModel(GameType.GoldenDragonCasino,
                                new TournamentResultMessage
                                {
                                    ChipReward = 20000,
                                    ExperiencePoints = 200,
                                    UserHighestHandRank = new HandRankTO(new HandRank()),
                                    Person = GameFactory.CreatePersonFromUser(AppModel.Instance.PlayerProfile),
                                    IsFinished = true,
                                    Tournament = PokerKO.Domain.Tournament.Create(GameType.GoldenDragonCasino, 8),
                                    Profile = new PersonProfile
                                    {
                                        Rings = new []
                                        {
                                            new TournamentRing
                                            {
                                                Type = GameType.GoldenDragonCasino,
                                                Level = 4,
                                                Progress = 2
                                            }
                                        }
                                    }
                                }, AppModel.Instance.PlayerProfile, AppModel.Instance.GameSettings, true));
                        }));
            }
            // Plays the perfect victory animation only when the current scene is a game scene;
            // elsewhere the cast yields null and nothing happens.
            if (DrawHalfSizedButton("Perfect win anim", i++))
            {
                var controller = UIManager.CurrentSceneController as GameSceneController;
                if (null != controller)
                {
                    controller.View.PerfectVictoryController.Animate();
                }
            }
            // Sets level 3 and queues exactly one pending level-up of 3 before opening the
            // level-up window; the next button queues three (3, 22, 45) without touching the
            // level.
            if (DrawHalfSizedButton("Survery test", i++))
            {
                AppModel.Instance.PendingLevelUps.Clear();
                AppModel.Instance.PlayerProfile.Stats.Level = 3;
                AppModel.Instance.PendingLevelUps.Enqueue(3);
                AppModel.Instance.SetChanged();
                PopUpController.Instance.CreateLevelUpWindow();
            }
            if (DrawHalfSizedButton("level up panel", i++))
            {
                AppModel.Instance.PendingLevelUps.Clear();
                AppModel.Instance.PendingLevelUps.Enqueue(3);
                AppModel.Instance.PendingLevelUps.Enqueue(22);
                AppModel.Instance.PendingLevelUps.Enqueue(45);
                AppModel.Instance.SetChanged();
                PopUpController.Instance.CreateLevelUpWindow();
            }
            // Only in the tournament scene: logs the current tournament update message as
            // formatted JSON, which in turn lands in this panel's own console through LogCallback.
            if (UIManager.CurrentSceneController is TournamentSceneController)
            {
                if (DrawButton("Tournement message", i++))
                {
                    Debug.Log(string.Format("{0}", JSonSerializer.Serialize(TournamentController.Instance.TournamentUpdateMessage, true)));
                }
            }
        }

        /// <summary>
        /// Moves the level by levelQuantity within 1..MaxLevel, e.g. level 3 with −5 becomes 1. It
        /// then resets experience to 0 and pushes the profile through
        /// GameService.UpdateProfileDebug.
        /// </summary>
        void AddLevelToUser(int levelQuantity)
        {
            AppModel.Instance.PlayerProfile.Stats.Level = Mathf.Clamp(AppModel.Instance.PlayerProfile.Stats.Level + levelQuantity, 1, AppConfig.ExperienceConfig.Config.MaxLevel);
            AppModel.Instance.PlayerProfile.CurrentExperienceAmount = 0;
            // StakesByLevel is looked up with the already clamped level, so the index stays within
            // 1..MaxLevel.
            AppModel.Instance.PlayerProfile.StakeInfo = AppConfig.StakesConfig.Config.StakesByLevel[AppModel.Instance.PlayerProfile.Stats.Level];
            AppModel.Instance.PlayerProfile.SetChanged();
            GameService.UpdateProfileDebug();
        }

        /// <summary>
        /// Changes the chip balance with a floor of 0, e.g. 500 with −1000 gives 0, then marks and
        /// pushes the profile the same way as AddLevelToUser.
        /// </summary>
        void AddChipsToUser(int quantity)
        {
            AppModel.Instance.PlayerProfile.Stats.Chips = Mathf.Max(AppModel.Instance.PlayerProfile.Stats.Chips + quantity, 0);
            AppModel.Instance.PlayerProfile.SetChanged();
            GameService.UpdateProfileDebug();
        }

    }
}
