/*
 * Turns numbers, colours and rewards into display strings, always with the invariant culture, so
 * separators and decimal points do not follow the device locale. Short numbers come from
 * FormatShortNumber, which divides by 1000 up to three times and truncates instead of rounding.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace PokerKO.UI
{
	// Texts the screens show (numbers, colours, rewards); UIService.DataProviders.cs makes the models of their tables.
	public static partial class UIService
	{
		/// <summary>
		/// A rich-text colour tag, two hex digits each for red, green, blue and alpha; opaque red
		/// (255,0,0,255) gives "&lt;color=#FF0000FF&gt;text&lt;/color&gt;".
		/// </summary>
		private const string kColoredStringFormat = "<color=#{0:X2}{1:X2}{2:X2}{3:X2}>{4}</color>";
		private const string kTextWithCaptionFormat = "{0} {1}";
		private const string kChipRewardFormat = "+ $ {0}";
		private const string kExperienceRewardFormat = "+ {0} XP";
		private const string kRewardFormat = "+ {0}";

		/// <summary>
		/// Index 0 adds nothing; values of a trillion or more stay in "B".
		/// </summary>
		private static readonly string[] kThousandsSuffixes = { string.Empty, "K", "M", "B" };

		#region Texts

		// 1234567 -> "1,234,567"
		public static string FormatNumberWithThousandSeperator(double value)
		{
			// "N0" rounds to a whole number and groups with commas.
			return value.ToString("N0", CultureInfo.InvariantCulture);
		}

		// 1234567 -> "1M", 15300 -> "15K"
		public static string FormatNumberByThousands(double value)
		{
			return FormatShortNumber(value, "0");
		}

		// 1234567 -> "1.2M", 15300 -> "15.3K"
		public static string FormatNumberByThousandsWithDecimalPlace(double value)
		{
			return FormatShortNumber(value, "0.#");
		}

		public static string FormColoredString(string text, Color32 color)
		{
			return string.Format(kColoredStringFormat, color.r, color.g, color.b, color.a, text);
		}

		public static string FormColoredString(char character, Color32 color)
		{
			return FormColoredString(character.ToString(), color);
		}

		// the caption in its colour, then the text
		public static string FormTextWithCaption(string caption, string text, Color32 captionColor)
		{
			return string.Format(kTextWithCaptionFormat, FormColoredString(caption, captionColor), text);
		}

		public static string FormChipRewardText(int chips)
		{
			return string.Format(kChipRewardFormat, FormatNumberWithThousandSeperator(chips));
		}

		public static string FormJokerRewardText(int jokers)
		{
			var strings = AppConfig.TextsConfig.Config.GameResultStrings;
			// Exactly one joker uses the singular format; any other count uses the plural one, and
			// both get the count as their argument.
			return string.Format(kRewardFormat, string.Format(jokers == 1 ? strings.SingleJokerFormat : strings.MultipleJokerFormat, jokers));
		}

		public static string FormExperienceRewardText(int experience)
		{
			return string.Format(kExperienceRewardFormat, FormatNumberWithThousandSeperator(experience));
		}

		// the rewards that are not zero, one per line or on one line
		public static string FormRewardText(int chips, int jokers, int experience, bool onSeparateLines)
		{
			var rewards = new List<string>();
			// Zero and negative amounts are left out, so all three at zero give an empty string.
			if (chips > 0)
			{
				rewards.Add(FormChipRewardText(chips));
			}
			if (jokers > 0)
			{
				rewards.Add(FormJokerRewardText(jokers));
			}
			if (experience > 0)
			{
				rewards.Add(FormExperienceRewardText(experience));
			}
			return string.Join(onSeparateLines ? "\n" : "  ", rewards.ToArray());
		}

		public static Uri CreateUri(string uri)
		{
			return new Uri(uri);
		}

		#endregion


		private static string FormatShortNumber(double value, string format)
		{
			var index = 0;
			// 15300 gives 15.3 with index 1; 2.5e12 stops at index 3 as 2500, so it shows "2500B".
			while (Math.Abs(value) >= 1000 && index < kThousandsSuffixes.Length - 1)
			{
				value /= 1000;
				index++;
			}
			// Truncating first keeps ToString from rounding up: with "0.#", 15390 becomes 15.39,
			// then 15.3, giving "15.3K"; with "0", 999999 gives "999K", not "1000K" or "1M".
			var scale = format == "0" ? 1 : 10;
			value = Math.Truncate(value * scale) / scale;
			return value.ToString(format, CultureInfo.InvariantCulture) + kThousandsSuffixes[index];
		}
	}
}
