using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DorroRix
{
	public static class MIRIZOUtility
	{
		public static float Vector2ToRadians(Vector2 input)
		{
			// Angle is measured clockwise from straight up in screen space, where Y grows
			// downward. (0, -1) gives 0 and (1, 0) gives pi/2.
			return (float)Math.Atan2(input.X, -input.Y);
		}

		//check for Vector2.zero
		public static Vector2 SafeNormalize(Vector2 vector2)
		{
			Vector2 rVector2 = vector2;
			// Normalizing a zero vector would divide by zero, so the zero vector is returned
			// unchanged.
			if (rVector2 != Vector2.Zero)
			{
				rVector2.Normalize();
			}
			return rVector2;
		}

		//timer
		public static bool IncrementTimer(ref int timer, int limit, int elapsedTimeMilliseconds, bool reset)
		{
			// Overshoot past the limit is discarded. With reset, the timer restarts at 0, not at
			// the remainder.
			timer += elapsedTimeMilliseconds;
			if (timer >= limit)
			{
				if (reset)
				{
					timer = 0;
				}
				else
				{
					// Without reset the timer stays pinned at the limit, so every later call
					// returns true.
					timer = limit;
				}
				return true;
			}

			return false;
		}

		//random vector2 (careful with Vector2.Zero)
		public static Vector2 GetRandomVector2()
		{
			return GetRandomVector2(0, 360);
		}

		//random vector2 (careful with Vector2.Zero)
		public static Vector2 GetRandomVector2(int minDegrees, int maxDegrees)
		{
			// An empty or reversed range returns Vector2.Zero, which callers must not treat as a
			// direction.
			if (minDegrees >= maxDegrees)
			{
				return Vector2.Zero;
			}

			Vector2 toReturn = Vector2.Zero;
			// Next excludes its upper bound, so 0 to 360 yields 0 to 359 degrees. Rotation starts
			// from the straight-up vector.
			toReturn = Vector2.Transform(new Vector2(0, -1), Matrix.CreateRotationZ(MathHelper.ToRadians(Game1.RandomNumber.Next(minDegrees, maxDegrees))));
			toReturn.Normalize();

			return toReturn;
		}

		//random bool using percentages
		public static bool GetRandomBool(int percentChanceOfTrue)
		{
			// Next(0, 100) gives 0 to 99, so 0 percent is never true, 100 or more is always true,
			// and 30 is true on 0 to 29.
			int generatedNumber = Game1.RandomNumber.Next(0, 100);

			if (generatedNumber < percentChanceOfTrue)
			{
				return true;
			}

			return false;
		}

		//random bool (50% chance)
		public static bool GetRandomBool()
		{
			return GetRandomBool(50);
		}

		//draw a font in the center
		public static void DrawStringCentered(SpriteBatch spriteBatch, SpriteFont drawFont, string text, Vector2 textPosition, Color color)
		{
			Vector2 fontSize = drawFont.MeasureString(text) * 0.5f;
			// Casting to int snaps the text to whole pixels.
			textPosition.X = (int)(textPosition.X - fontSize.X);
			textPosition.Y = (int)(textPosition.Y - fontSize.Y);
			spriteBatch.DrawString(drawFont, text, textPosition, color);
		}

        //draw a font aligned right, with its bottom at the given position
        public static void DrawStringAlignedRight(SpriteBatch spriteBatch, SpriteFont drawFont, string text, Vector2 textPosition, Color color)
        {
            Vector2 fontSize = drawFont.MeasureString(text);
            // The full measured size is subtracted, so the position marks the text's bottom-right
            // corner.
            textPosition.X = (int)(textPosition.X - fontSize.X);
            textPosition.Y = (int)(textPosition.Y - fontSize.Y);
            spriteBatch.DrawString(drawFont, text, textPosition, color);
        }

        //returns vector from first vector to target vector
        public static Vector2 VectorFacingTarget(Vector2 currentVector, Vector2 targetVector)
		{
			return targetVector - currentVector;
		}

		//returns normalized/unit vector from first vector to target vector
		public static Vector2 NormalizedVectorFacingTarget(Vector2 currentVector, Vector2 targetVector)
		{
			Vector2 normalizedVector = targetVector - currentVector;

			return MIRIZOUtility.SafeNormalize(normalizedVector);
		}

		public static Vector2 NormalizedVectorFacingTarget(Vector2 currentVector, Vector2 targetVector, int varMinDeg, int varMaxDeg)
		{
			// When the maximum equals the minimum, the range is still used. Next then returns that
			// value, so the rotation is fixed.
			if (varMaxDeg < varMinDeg)
			{
				return NormalizedVectorFacingTarget(currentVector, targetVector);
			}

			Vector2 normalizedVector = targetVector - currentVector;

			// The vector is rotated before normalizing, so its length does not matter.
			normalizedVector = Vector2.Transform(normalizedVector, Matrix.CreateRotationZ(MathHelper.ToRadians(Game1.RandomNumber.Next(varMinDeg, varMaxDeg))));

			return MIRIZOUtility.SafeNormalize(normalizedVector);
		}

		//converts milliseconds to string. take passed in milliseconds/3600000 ms for hours, % 3600000 / 60000 for minutes, % 60000 / 1000 for seconds.
		public static string ConvertMillisecondsToTime(int milliseconds)
		{
			// 300000 * 60 is 18,000,000 ms, which is five hours. At or past that the time is not
			// formatted.
			if (milliseconds >= (300000 * 60))
			{
				return "TIME UP";
			}
			else if (milliseconds <= 1)
			{
				return "--:--:--";
			}
			else
			{
				// For 3,725,000 ms this gives 1 hour, 2 minutes and 5 seconds, shown as "1:02:05".
				// Hours are not padded or capped below five.
				int passedHours = milliseconds / 3600000;
				int passedMinutes = (milliseconds % 3600000) / 60000;
				int passedSeconds = milliseconds % 60000;
				passedSeconds /= 1000;

				string formattedStringHours = ""+passedHours;
				string formattedStringMinutes;
				string formattedStringSeconds;

				if (passedMinutes < 10)
				{
					formattedStringMinutes = "0"+passedMinutes;
				}
				else
				{
					formattedStringMinutes = passedMinutes+"";
				}

				if (passedSeconds < 10)
				{
					formattedStringSeconds = "0"+passedSeconds;
				}
				else
				{
					formattedStringSeconds = passedSeconds+"";
				}


				return ""+formattedStringHours+":"+formattedStringMinutes+":"+formattedStringSeconds;
			}

		}

		//draw tiles with a tileset (a series of tilesize x tilesize squares) and an array of integers.
		//0 = invisible/no draw
		//1 = top left tile in spriteset...
		//2 = next tile in set going right... on to the next row after a full row checked... like:
		// 1 2 3
		// 4 5 6...
		//think of it as book pages. only tested with equals widths/heights
		public static void DrawTiles(SpriteBatch spriteBatch, int[,] tileArray, Texture2D tileSet, int tileSize, Color tileColor)
		{
			//how many wide is the tileset
			int tileSetWide = tileSet.Width / tileSize;
			int tileArrayRowLength = tileArray.GetLength(0);
			int tileArrayColLength = tileArray.GetLength(1);

			//avoid divide by zero exception
			if (tileSetWide <= 0)
			{
				tileSetWide = 1;
			}

			//calculate the view area, adjust by dividing by tile length (left, right, top down) then cast the result to int. Need to cast at time of division.
			//we need to make sure no tiles are drawn that aren't on the screen. You don't want to draw more than necessary
			int minTileCol = (int)(Game1.Camera.ViewArea.Left / tileSize);
			// The camera area in pixels becomes tile indices. Max values serve as exclusive loop
			// bounds, rounded up so a partly visible last column or row is drawn.
			int maxTileCol = (int)Math.Ceiling(Game1.Camera.ViewArea.Right / (float)tileSize);
			int minTileRow = (int)(Game1.Camera.ViewArea.Top / tileSize);
			int maxTileRow = (int)Math.Ceiling(Game1.Camera.ViewArea.Bottom / (float)tileSize);

			#region overflow checks
			//these next bits are to check for overflow conditions
			if (minTileCol < 0)
			{
				minTileCol = 0;
			}
			// Bounds are clamped to the array, so the camera may extend past the map without
			// indexing out of range.
			if (maxTileCol > tileArrayColLength)
			{
				maxTileCol = tileArrayColLength;
			}
			if (minTileRow < 0)
			{
				minTileRow = 0;
			}
			if (maxTileRow > tileArrayRowLength)
			{
				maxTileRow = tileArrayRowLength;
			}
			#endregion

			// The first array dimension is rows (y) and the second is columns (x).
			for (int y = minTileRow; y < maxTileRow; y++)
			{
				for (int x = minTileCol; x < maxTileCol; x++)
				{

					// Tile values count from 1 across each sheet row. With a sheet 3 tiles wide,
					// value 5 gives index 4, which is row 4 / 3 = 1 and column 4 % 3 = 1.
					if (tileArray[y, x] > 0)
					{
						//handle tileset tiles, undrawn tiles in array are skipped
						int tileRectInSetY = ((tileArray[y, x] - 1) / tileSetWide);
						int tileRectInSetX = ((tileArray[y, x] - 1) % tileSetWide);

						spriteBatch.Draw(tileSet, new Rectangle(((x * tileSize)), ((y * tileSize)), tileSize, tileSize), new Rectangle((tileRectInSetX * tileSize), (tileRectInSetY * tileSize), tileSize, tileSize), tileColor);
					}
				}
			}
		}

		//same func, but assumes set has a space between and around each tile...
		public static void DrawTiles_Spaced(SpriteBatch spriteBatch, int[,] tileArray, Texture2D tileSet, int tileSize, int spaceAmount, Color tileColor)
		{
			//how many wide is the tileset
			int tileSetWide = tileSet.Width / (tileSize + spaceAmount);
			int tileArrayRowLength = tileArray.GetLength(0);
			int tileArrayColLength = tileArray.GetLength(1);

			//avoid divide by zero exception
			if (tileSetWide <= 0)
			{
				tileSetWide = 1;
			}

			//we need to make sure no tiles are drawn that aren't on the screen. You don't want to draw more than necessary
			int minTileCol = (int)(Game1.Camera.ViewArea.Left / (tileSize));
			int maxTileCol = (int)Math.Ceiling(Game1.Camera.ViewArea.Right / (float)(tileSize));
			int minTileRow = (int)(Game1.Camera.ViewArea.Top / (tileSize));
			int maxTileRow = (int)Math.Ceiling(Game1.Camera.ViewArea.Bottom / (float)(tileSize));


			#region overflow checks
			//these next bits are to check for overflow conditions
			if (minTileCol < 0)
			{
				minTileCol = 0;
			}
			if (maxTileCol > tileArrayColLength)
			{
				maxTileCol = tileArrayColLength;
			}
			if (minTileRow < 0)
			{
				minTileRow = 0;
			}
			if (maxTileRow > tileArrayRowLength)
			{
				maxTileRow = tileArrayRowLength;
			}
			#endregion

			for (int y = minTileRow; y < maxTileRow; y++)
			{
				for (int x = minTileCol; x < maxTileCol; x++)
				{

					if (tileArray[y, x] > 0)
					{
						//handle tileset tiles, undrawn tiles in array are skipped
						int tileRectInSetY = ((tileArray[y, x] - 1) / tileSetWide);
						int tileRectInSetX = ((tileArray[y, x] - 1) % tileSetWide);

						// The destination is widened by spaceAmount and shifted back by half of
						// it, keeping the tile centred on its grid cell. Source tiles step by
						// tileSize plus spaceAmount in the sheet.
						spriteBatch.Draw(tileSet, new Rectangle(((x * tileSize) - (spaceAmount / 2)), ((y * tileSize) - (spaceAmount / 2)), tileSize + spaceAmount, spaceAmount + tileSize), new Rectangle((tileRectInSetX * (tileSize + spaceAmount)) + (spaceAmount / 2), (tileRectInSetY * (tileSize + spaceAmount)) + (spaceAmount / 2), tileSize + spaceAmount, tileSize + spaceAmount), tileColor);
					}
				}
			}
		}
	}
}
