/*
 * Reads text and raw data through one BinaryReader, so line, block and binary reads share a single
 * stream position.
 */
using System.IO;
using System.Text;

namespace XdsObjects.Internal
{
	public class MixedReader : BinaryReader
	{
		public MixedReader(Stream stream) : base(stream)
		{
		}

		public string ReadLine()
		{
			StringBuilder work = new StringBuilder();
			char prev, ch;

			prev = ReadChar();
	
			while (true) 
			{
				try 
				{
					ch = ReadChar();
				}
				catch (EndOfStreamException) 
				{
					// At end of stream the held last character is kept before returning.
					work.Append(prev);

					return work.ToString();
				}

				// Only a CR followed by LF ends a line and both are dropped; a lone CR or LF stays
				// in the text.
				if ( prev == '\r' && ch == '\n' )
					return work.ToString();

				work.Append(prev);
				prev = ch;
			}
		}

		public void ReadBlock(char[] data, int Position, int Length)
		{
			int counter = Position;
			int state = 0;
			while (true)
			{
				// Each character passes through states 0, 2 and 1; state 3 returns once Length
				// characters are stored, so a Length of 0 reads nothing.
				switch (state)
				{
					case 0: 
						state = 2;
						break;
					case 2:
						if ( counter < (Position + Length) )
							state = 1;
						else
							state = 3;

						break;
					case 1: 
						data[counter] = ReadChar();
						counter++;
						state = 0;
						break;
					case 3:
						return;
				}
			}
		}

		public long LengthRemaining
		{
			// Counts bytes, not characters.
			get { return BaseStream.Length - BaseStream.Position; }
		}
	}
}
