/*
 * Checks that a token sequence is in a valid order by comparing each meaningful token's kind with
 * the kind of the token before it. Unknown and whitespace tokens are skipped, the first kept token
 * must be a starting kind, each later one must be allowed after its predecessor, and the last must
 * be a terminal kind. Failures write localized text to the token's ErrorMessage. With
 * raiseException the first failure throws; without it, checking continues, though a bad final
 * token throws either way.
 */
using Midavik.Framework.LangTransRes;

using System;
using System.Collections.Generic;
using System.Linq;

namespace PribeTia.ExpressionHandlerLib.TokensHandlers
{
	public class TokenOrders
	{
		/// <summary>
		/// Tokens of these kinds are skipped entirely, so they are never validated and never become
		/// the predecessor of the next token.
		/// </summary>
		private static readonly List<TokenKind> ignoredTokens = new List<TokenKind>(new TokenKind[]
		{
			TokenKind.Uknown,
			TokenKind.WhiteSpace
		});
		private static readonly List<TokenKind> startingTokens = new List<TokenKind>(new TokenKind[]
		{
			TokenKind.OneSideRightJoinOperator,
			TokenKind.OpeningBracket,
			TokenKind.FunctionName,
			TokenKind.Number
		});
		private static readonly List<TokenKind> terminalTokens = new List<TokenKind>(new TokenKind[]
		{
			TokenKind.ClosingBracket,
			TokenKind.Number
		});
		/// <summary>
		/// Maps a kind to the kinds allowed directly after it; for example, FunctionName may only
		/// be followed by OpeningBracket, and GroupName only by FieldName. GroupWithFieldName and
		/// FieldNameMerged have no entry, so nothing may follow them.
		/// </summary>
		private static readonly Dictionary<TokenKind, List<TokenKind>> insideTokensOrders = new Dictionary<TokenKind, List<TokenKind>>
		{
			{
				TokenKind.OneSideRightJoinOperator,
				new List<TokenKind>(new TokenKind[]
				{
					TokenKind.FunctionName,
					TokenKind.Number,
					TokenKind.GroupName
				})
			},
			{
				TokenKind.TwoSideJoinOperator,
				new List<TokenKind>(new TokenKind[]
				{
					TokenKind.OpeningBracket,
					TokenKind.FunctionName,
					TokenKind.Number,
					TokenKind.GroupName
				})
			},
			{
				TokenKind.OpeningBracket,
				new List<TokenKind>(new TokenKind[]
				{
					TokenKind.OneSideRightJoinOperator,
					TokenKind.OpeningBracket,
					TokenKind.FunctionName,
					TokenKind.Number,
					TokenKind.GroupName
				})
			},
			{
				TokenKind.ClosingBracket,
				new List<TokenKind>(new TokenKind[]
				{
					TokenKind.TwoSideJoinOperator,
					TokenKind.ClosingBracket
				})
			},
			{
				TokenKind.FunctionName,
				new List<TokenKind>(new TokenKind[]
				{
					TokenKind.OpeningBracket
				})
			},
			{
				TokenKind.Number,
				new List<TokenKind>(new TokenKind[]
				{
					TokenKind.TwoSideJoinOperator,
					TokenKind.ClosingBracket
				})
			},
			{
				TokenKind.GroupName,
				new List<TokenKind>(new TokenKind[]
				{
					TokenKind.FieldName
				})
			},
			{
				TokenKind.FieldName,
				new List<TokenKind>(new TokenKind[]
				{
					TokenKind.TwoSideJoinOperator,
					TokenKind.ClosingBracket
				})
			}
		};

		public static void ValidateTokenOrders(List<TokenInfo> tokens, bool raiseException)
		{
			// Last kept token, used as the predecessor in the next check; it stays null until the
			// first non-ignored token is seen.
			TokenInfo tokenInfo = null;
			foreach (TokenInfo current in tokens)
			{
				if (!TokenOrders.ignoredTokens.Contains(current.TokenKind))
				{
					if (tokenInfo == null)
					{
						if (!TokenOrders.startingTokens.Contains(current.TokenKind))
						{
							current.ErrorMessage = LangTransManager.GetLangTrans(LangTransIds.ExpressionEditor_CannotBePlacedAtBegin);
							if (raiseException)
							{
								throw new ExpressionExceptions.ExpressionBaseException(current);
							}
						}
						// Kept even when it is not a valid starter, so that later checks continue
						// from it when no exception is raised.
						tokenInfo = current;
					}
					else
					{
						// A predecessor kind with no entry cannot be followed by anything, so the
						// predecessor is marked instead of the current token.
						if (!TokenOrders.insideTokensOrders.ContainsKey(tokenInfo.TokenKind))
						{
							if (tokenInfo.IsValid)
							{
								tokenInfo.ErrorMessage = LangTransManager.GetLangTrans(LangTransIds.ExpressionEditor_CannotBePlacedHere);
							}
							if (raiseException)
							{
								throw new ExpressionExceptions.ExpressionBaseException(tokenInfo);
							}
						}
						else if (!TokenOrders.insideTokensOrders[tokenInfo.TokenKind].Contains(current.TokenKind))
						{
							if (current.IsValid)
							{
								// The message places the two token values between localized
								// fragments. For example, in "5 (" a Number is followed by an
								// OpeningBracket, which is not in Number's list, so the bracket is
								// marked.
								current.ErrorMessage = LangTransManager.GetLangTrans(LangTransIds.ExpressionEditor_Unexpected) + current.TokenValue + LangTransManager.GetLangTrans(LangTransIds.ExpressionEditor_After) + tokenInfo.TokenValue + "'";
							}
							if (raiseException)
							{
								throw new ExpressionExceptions.ExpressionBaseException(current);
							}
						}
						tokenInfo = current;
					}
				}
			}
			// An expression made only of ignored tokens, or an empty list, throws only when
			// raiseException is set; otherwise the method returns without marking anything.
			if (tokenInfo == null && raiseException)
			{
				throw new Exception("Empty expression");
			}
			// For example, "3 +" ends on a TwoSideJoinOperator, which is not terminal, so the "+"
			// is marked and thrown whatever raiseException says.
			if (tokenInfo != null && !TokenOrders.terminalTokens.Contains(tokenInfo.TokenKind))
			{
				tokenInfo.ErrorMessage = LangTransManager.GetLangTrans(LangTransIds.ExpressionEditor_Invalid) + tokenInfo.TokenValue + LangTransManager.GetLangTrans(LangTransIds.ExpressionEditor_AtTheEnd);
				throw new ExpressionExceptions.ExpressionBaseException(tokenInfo);
			}
		}
	}
}
