/*
 * Immutable inputs for FacebookSendGameRequestCommand: title, message, data payload and recipient
 * ids.
 */
namespace SyroLio.Net.Facebook.Commands
{
    public sealed class GameRequestParams
    {
        public readonly string Title;
        public readonly string Message;
        public readonly string Data;
        public readonly string[] IDArray;

        public GameRequestParams(string title, string message, string data, string[] iDArray)
        {
            this.Title = title;
            this.Message = message;
            this.Data = data;
            this.IDArray = iDArray;
        }

        /// <summary>
        /// Leaves IDArray null, and that null is what the command passes to FB.AppRequest as the
        /// recipient list.
        /// </summary>
        public GameRequestParams(string title, string message, string data)
        {
            this.Title = title;
            this.Message = message;
            this.Data = data;
        }
    }
}
