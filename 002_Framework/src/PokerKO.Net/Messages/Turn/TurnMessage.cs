/*
 * A turn request and its two responses. TurnMessage carries a bet modifier, a hand, a turn type
 * and a skip flag. The hand and betting responses extend TurnResponseMessage, whose flags sit at
 * 0x14 to 0x16 so they stay clear of the subclass indices starting at 0x00.
 */
using System;

namespace PokerKO.Net.Messages.Turn
{
	public sealed class TurnMessage : NetworkMessage
	{
		[Field (0x00)]
		public int BetModifier;
		
		[Field (0x01)]
		public int Hand;
		
		[Field (0x02)]
		public TurnType Type;
		
		[Field (0x03)]
		public bool IsSkip;
		
		public TurnMessage ()
		{
		}

		public TurnMessage (int bet, int hand, TurnType type)
		{
			BetModifier = bet;
			Hand = hand;
			Type = type;
		}

		public bool IsFold {
			get {
				// A bet with modifier -1 also counts as a fold: Type Bet with BetModifier -1 gives
				// true.
				return Type == TurnType.Fold || (Type == TurnType.Bet && BetModifier == -1);
			}
		}
		
		public bool IsForfeit {
			get {
				return Type == TurnType.Forfeit;
			}
		}
	}
	
	public sealed class HandTurnResponseMessage : TurnResponseMessage
	{
		[Field (0x00)]
		public int Hand;

		[Field (0x01)]
		public TurnType Type;
		
		public HandTurnResponseMessage ()
		{
		}

		/// <summary>
		/// Copies hand and type only; the request's IsSkip is not carried over, and IsUserTurn,
		/// IsUpcomingShowDown and IsSkip stay false.
		/// </summary>
		public HandTurnResponseMessage (TurnMessage requestMessage)
		{
			Hand = requestMessage.Hand;
			Type = requestMessage.Type;
		}

		public HandTurnResponseMessage (bool isUserTurn, bool isUpcomingShowDown, bool isSkip, int hand, TurnType type) : base (isUserTurn, isUpcomingShowDown, isSkip)
		{
			Hand = hand;
			Type = type;
		}
	}
	
	public sealed class BettingTurnResponseMessage : TurnResponseMessage
	{
		/// <summary>
		/// Starts at 0x01 while its sibling uses 0x00; either way it stays below the base range
		/// 0x14 to 0x16.
		/// </summary>
		[Field (0x01)]
		public int BetModifier;

		[Field (0x02)]
		public bool IsFinalBet;

		public BettingTurnResponseMessage ()
		{
		}

		/// <summary>
		/// Copies the modifier only; IsFinalBet and the base flags stay false.
		/// </summary>
		public BettingTurnResponseMessage (TurnMessage requestMessage)
		{
			BetModifier = requestMessage.BetModifier;
		}

		public BettingTurnResponseMessage (int betModifier, bool isFinalBet)
		{
			BetModifier = betModifier;
			IsFinalBet = isFinalBet;
		}

		public BettingTurnResponseMessage (bool isUserTurn, bool isUpcomingShowDown, bool isSkip, int betModifier, bool isFinalBet) : base (isUserTurn, isUpcomingShowDown, isSkip)
		{
			BetModifier = betModifier;
			IsFinalBet = isFinalBet;
		}

	}
    
	public abstract class TurnResponseMessage : NetworkMessage
	{
		[Field (0x14)]
		public bool IsUserTurn;
		
		[Field (0x15)]
		public bool IsUpcomingShowDown;
		
		[Field (0x16)]
		public bool IsSkip;
		
		public TurnResponseMessage ()
		{
		}

		public TurnResponseMessage (bool isUserTurn, bool isUpcomingShowDown, bool isSkip)
		{
			IsUserTurn = isUserTurn;
			IsUpcomingShowDown = isUpcomingShowDown;
			IsSkip = isSkip;
		}
	}
}
