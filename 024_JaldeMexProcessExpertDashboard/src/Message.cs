/*
 * Holds a coloured text message as an ordered list of blocks. Each block pairs a brush with its
 * text, stored as glyph indices from OutputControl. Add appends text to the last block when the
 * brush matches. It reuses the last block when that block is empty, and otherwise starts a new
 * block. Reading Text maps each glyph back through OutputControl.InvertedGlyph.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace JaldeMex.ProcessExpert.Dashboard
{
    internal class Message
    {
        private readonly List<MessageBlock> _blocks;

        public List<MessageBlock> Blocks
        {
            get { return _blocks; }
        }

        /// <summary>
        /// Always starts with one block, so the [Count - 1] lookups in IsEmpty and Add have an
        /// element; null text throws from the Text setter.
        /// </summary>
        public Message(SolidColorBrush brush, string text)
        {
            _blocks = new List<MessageBlock> { new MessageBlock { Brush = brush, Text = text } };
        }

        public bool IsEmpty()
        {
            // Checks only the last block, so earlier blocks with text don't stop the message from
            // reporting empty.
            return _blocks[_blocks.Count - 1].Length == 0;
        }

        public void Add(SolidColorBrush brush, string newPart)
        {
            if (newPart == null) throw new System.ArgumentNullException("newPart");

            MessageBlock lastBlock = _blocks[_blocks.Count - 1];
            // object.Equals also treats two null brushes as equal, merging their text.
            if (object.Equals(lastBlock.Brush, brush))
            {
                lastBlock.Concat(newPart);
            }
            else
            {
                // An empty last block, such as one left by constructing with empty text, takes the
                // new colour instead of staying as a zero-length block.
                if (lastBlock.Length == 0)
                {
                    lastBlock.Text = newPart;
                    lastBlock.Brush = brush;
                }
                else
                {
                    _blocks.Add(new MessageBlock { Brush = brush, Text = newPart });
                }
            }
        }

        internal class MessageBlock
        {
            public string Text
            {
                get
                {
                    // Decodes every stored glyph on each read, so the cost grows with the block
                    // length.
                    char[] buffer = new char[Glyphes.Length];
                    for (int i = 0; i < Glyphes.Length; ++i)
                    {
                        buffer[i] = OutputControl.InvertedGlyph(Glyphes[i]);
                    }
                    return new string(buffer);
                }
                set
                {
                    if (value == null) throw new System.ArgumentNullException("value");

                    Glyphes = new ushort[value.Length];
                    for (int i = 0; i < value.Length; ++i)
                    {
                        Glyphes[i] = OutputControl.GlyphIndex(value[i]);
                    }
                }
            }
            public int Length
            {
                get { return Glyphes.Length; }
            }
            public void Concat(string text)
            {
                if (text == null) throw new System.ArgumentNullException("text");

                int oldLength = Glyphes.Length;
                // Each Concat allocates a new array and copies the old glyphs. For example, 5
                // glyphs plus "abc" gives 8 elements, with the new glyphs at 5, 6 and 7.
                ushort[] newGlyphes = new ushort[text.Length + Glyphes.Length];
                System.Array.Copy(Glyphes, newGlyphes, oldLength);
                for (int i = 0; i < text.Length; ++i, ++oldLength)
                {
                    newGlyphes[oldLength] = OutputControl.GlyphIndex(text[i]);
                }

                Glyphes = newGlyphes;
            }
            public ushort[] Glyphes { get; set; }
            public SolidColorBrush Brush { get; set; }
        }
    }
}
