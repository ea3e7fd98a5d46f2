/*
 * Tests for the minesweeper game that feed scripted answers through a redirected console, then
 * inspect the private Field property and call the private Open method by reflection. Each test
 * builds its game through NewGame, which swaps in the reader and the shared output writer first,
 * and Dispose puts the original console streams back afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;
using Game = MineSweaper.MineSweaper;

namespace MineSweaper.Tests
{
    /// <summary>
    /// Every test that redirects the console stays in this class, so xunit never runs two at once.
    /// </summary>
    public class GameTests : IDisposable
    {
        /// <summary>
        /// Reflection flags for reaching non-public instance members of the game.
        /// </summary>
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        readonly TextReader originalIn = Console.In;
        readonly TextWriter originalOut = Console.Out;
        /// <summary>
        /// xunit makes a new class instance per test, so each test gets a fresh writer whose text
        /// collects all prompts and messages.
        /// </summary>
        readonly StringWriter output = new StringWriter();

        public void Dispose()
        {
            Console.SetIn(originalIn);
            Console.SetOut(originalOut);
        }

        Game NewGame(string answers)
        {
            Console.SetIn(new StringReader(answers));
            Console.SetOut(output);
            return new Game();
        }

        static int[,] Field(Game game)
        {
            return (int[,])typeof(Game).GetProperty("Field", Private).GetValue(game);
        }

        static bool Open(Game game, int r, int c)
        {
            return (bool)typeof(Game).GetMethod("Open", Private).Invoke(game, new object[] { r, c });
        }

        [Fact]
        public void SetupAsksAgainAfterARefusedAnswerAndPlacesTheMines()
        {
            // Counting the row prompt shows it was asked five times, after which a 4 by 5 board
            // holds exactly 3 cells of value 9.
            var field = Field(NewGame("0\n3\n1\n4\nfive\n\n99999999999\n4\n5\n3\n"));

            Assert.Equal(5, output.ToString().Split("number of row : ").Length - 1);
            Assert.Equal(4, field.GetLength(0));
            Assert.Equal(5, field.GetLength(1));
            Assert.Equal(3, field.Cast<int>().Count(cell => cell == 9));
        }

        [Fact]
        public void CaretStaysOnTheBoardAndMapsBackToItsCell()
        {
            int row = 4, column = 5;
            var cursor = new Cursor(column - 1, row - 1, 8, 1, 3, 1);

            cursor.XLess();
            cursor.YLess();
            Assert.Equal((0, 0), (cursor.BoardX, cursor.BoardY));

            cursor.XAdd();
            cursor.YAdd();
            Assert.Equal((1, 1), (cursor.BoardX, cursor.BoardY));

            // Ten further steps overshoot the 5 by 4 board, yet the caret stops on the last cell
            // (4, 3).
            for (int i = 0; i < 10; i++)
            {
                cursor.XAdd();
                cursor.YAdd();
            }
            Assert.Equal((column - 1, row - 1), (cursor.BoardX, cursor.BoardY));
        }

        [Fact]
        public void OpenFloodsFromAnEmptyCellAndEndsOnTheLastSafeCellOrAMine()
        {
            const int Opened = 0b00100000;
            var game = NewGame("3\n4\n2\n");
            var field = Field(game);
            // Zeroing the field drops any placed mines, so known mines at (0,0) and (2,0) fix the
            // expected counts: (1,1) touches both, giving 2.
            Array.Clear(field);
            field[0, 0] = 9;
            field[2, 0] = 9;

            // Flooding from (0,3) opens everything except (1,0), so Open returns false; opening
            // that last safe cell then returns true.
            Assert.False(Open(game, 0, 3));
            Assert.Equal(Opened | 0, field[1, 2]);
            Assert.Equal(Opened | 1, field[0, 1]);
            Assert.Equal(Opened | 2, field[1, 1]);
            Assert.Equal(0, field[1, 0]);
            Assert.DoesNotContain("complete", output.ToString());

            Assert.True(Open(game, 1, 0));
            Assert.Equal(Opened | 2, field[1, 0]);
            Assert.Contains("complete", output.ToString());

            Assert.True(Open(game, 0, 0));
            Assert.Contains("BANG!", output.ToString());
        }
    }
}
