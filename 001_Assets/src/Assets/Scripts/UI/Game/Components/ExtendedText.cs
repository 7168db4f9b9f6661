/*
 * Cuts a string to a maximum length and fades out its last few characters with colored rich-text
 * strings before putting the result in the attached Text.
 */
using System;
using System.Collections.Generic;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Game.Components
{
	[RequireComponent(typeof(Text))]
	public sealed class ExtendedText : MGComponent
	{
		private const int kGrayedOutCharactersCount = 5;

		private Text _text;
		
		[SerializeField]
		private int _maxCharacterCount = 10;

		private Text Text
		{
			get { return _text ?? (_text = GetComponent<Text>()); }
		}

		private static float AlphaLossPerCharacter
		{
			get { return 1 / (float) kGrayedOutCharactersCount; }
		}

		public void SetEmpty()
		{
			Text.text = string.Empty;
		}

		public void SetText(string text)
		{
			SetText(text, _maxCharacterCount);
		}
		
		public void SetText(string text, int maxCharacterCount)
		{
			var extraSymbols = text.Length - maxCharacterCount;
			var extendedText = extraSymbols > 0 ? text.Remove(text.Length - extraSymbols, extraSymbols) : text;

			// Example with maxCharacterCount 10 and a 12-character string: two characters are cut
			// and grayOutStart is 5. Characters 5 to 9 then get alphas 204, 153, 102, 51 and 0, so
			// the last shown character is fully transparent. A string of 5 or fewer characters is
			// shown unchanged.
			var grayOutStart = maxCharacterCount - kGrayedOutCharactersCount;
			var isExceeding = extendedText.Length > grayOutStart;
			if (isExceeding)
			{
				extendedText = GetModifiedText(extendedText, grayOutStart);
			}

			Text.text = extendedText;
		}

		private string GetModifiedText(string text, int grayOutStart)
		{
			var extendedText = text;
			List<char> charactersToGray = new List<char>();
			for (int i = grayOutStart; i < extendedText.Length; i++)
			{
				charactersToGray.Add(extendedText[i]);
			}
			
			extendedText = extendedText.Remove(grayOutStart, charactersToGray.Count);
			
			for (var i = 0; i < charactersToGray.Count; i++)
			{
				var alpha = (byte) (255 * (1 - AlphaLossPerCharacter * (i + 1)));
				extendedText += UIService.FormColoredString(charactersToGray[i], new Color32(255, 255, 255, alpha));
			}
			
			return extendedText;
		}
	}
}
