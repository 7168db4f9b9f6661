/*
 * Base for tutorial steps that show a fixed two-line select-hand message with arrows on chosen
 * rows. OnStart takes the game scene controller from args[1], hides the message object and sets
 * its text and arrows. On release the message object is hidden again. Subclasses pick the arrow
 * rows by overriding GetActiveArrowRows.
 */
using PokerKO.UI.Game;

namespace PokerKO.UI.Tutorial.States
{
    public abstract class SimpleTutorialState : TutorialState
    {
        private string _firstLineMessage;
        private string _secondLineMessage;

        protected SimpleTutorialState(string firstLineMessage, string secondLineMessage)
        {
            _firstLineMessage = firstLineMessage;
            _secondLineMessage = secondLineMessage;
        }

        protected GameSceneController GameSceneController { get; private set; }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            // args must hold at least two items, with a GameSceneController at index 1. Otherwise
            // the cast yields null and the next line throws.
            GameSceneController = args[1] as GameSceneController;

            // The object is deactivated before its text and arrows are set.
            GameSceneController.View.SelectHandMessageController.gameObject.SetActive(false);
            GameSceneController.View.SelectHandMessageController.SetHandMessage(_firstLineMessage,
                _secondLineMessage, GetActiveArrowRows());
        }

        protected override void OnReleaseResourcesWithModel()
        {
            base.OnReleaseResourcesWithModel();

            // Null when OnStart never ran, so the release is skipped in that case.
            if (null != GameSceneController)
            {
                GameSceneController.View.SelectHandMessageController.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The default empty array sets no arrow rows.
        /// </summary>
        protected virtual int[] GetActiveArrowRows()
        {
            return new int[0];
        }
    }
}
