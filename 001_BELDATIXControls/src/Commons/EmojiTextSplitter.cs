using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace BELDATIX.Controls.Commons
{
    /// <summary>
    /// One run of a message: plain text, or one or more emoji in a row.
    /// </summary>
    public readonly record struct TextSegment(string Text, bool IsEmoji);

    /// <summary>
    /// Splits text into runs of plain text and runs of emoji, in their original order.
    /// </summary>
    public static class EmojiTextSplitter
    {
        public static List<TextSegment> SplitTextWithEmojis(string text)
        {
            var segments = new List<TextSegment>();
            var run = new StringBuilder();
            bool runIsEmoji = false;

            var elements = StringInfo.GetTextElementEnumerator(text);
            while (elements.MoveNext())
            {
                var element = elements.GetTextElement();
                bool isEmoji = IsEmoji(element);
                if (run.Length > 0 && isEmoji != runIsEmoji)
                {
                    segments.Add(new TextSegment(run.ToString(), runIsEmoji));
                    run.Clear();
                }
                runIsEmoji = isEmoji;
                run.Append(element);
            }
            if (run.Length > 0)
                segments.Add(new TextSegment(run.ToString(), runIsEmoji));
            return segments;
        }

        /// <summary>
        /// A text element is an emoji when it holds an emoji presentation selector or a zero-width
        /// joiner, or its first code point lies in the pictograph, symbol or dingbat blocks.
        /// </summary>
        private static bool IsEmoji(string element)
        {
            foreach (var rune in element.EnumerateRunes())
            {
                if (rune.Value is 0xFE0F or 0x200D)
                    return true;
            }
            var first = Rune.GetRuneAt(element, 0).Value;
            return first is >= 0x1F000 and <= 0x1FAFF
                or >= 0x2600 and <= 0x27BF
                or >= 0x2B00 and <= 0x2BFF
                or >= 0x1F1E6 and <= 0x1F1FF;
        }
    }
}
