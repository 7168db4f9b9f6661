namespace PokerKO.Net
{
	// The return codes of an operation the server refused (an OperationResponse's ReturnCode; 0 is success),
	// by the names the client compares them with; the server answers with ErrorCode.
	public static class PokerReturnCode
	{
		// the game (room) the operation names is not there: it has ended or never was
		public const short InvalidGameId = (short)ErrorCode.InvalidRoom;
		public const short GameHasEnded = InvalidGameId;
		public const short GameIsNotInActiveState = InvalidGameId;

		// the tournament has no result yet
		public const short TournamentNotFinished = (short)ErrorCode.NoResult;
	}
}
