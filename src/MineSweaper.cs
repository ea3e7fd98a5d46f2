/*
 * Runs a console Minesweeper game. The constructor reads the board size and mine count, then
 * scatters mines at random into Field. Main alternates two steps: Input moves the Cursor with the
 * arrow keys until Enter, and Open reveals the chosen cell. Each cell holds 0 when closed and
 * safe, MINE, or the OPENED bit plus its count of neighbouring mines. View draws the board from
 * those values.
 */
using System;

namespace MineSweaper
{
    class MineSweaper
    {
        /// <summary>
        /// Flag bit set on revealed cells. It is above the bits that hold the count.
        /// </summary>
        const int OPENED = 0b00100000;

        /// <summary>
        /// Low four bits of an opened cell, holding its neighbouring mine count of 0 to 8.
        /// </summary>
        const int NUMMASK = 0b00001111;

        /// <summary>
        /// 地雷
        /// </summary>
        const int MINE = 9;

        /// <summary>
        /// 操作するCursor
        /// </summary>
        Cursor PlayerCursor { get; set; }

        /// <summary>
        /// 行
        /// </summary>
        int Row { get; set; } = 0;

        /// <summary>
        /// 列
        /// </summary>
        int Column { get; set; } = 0;

        /// <summary>
        /// 地雷
        /// </summary>
        int Mine { get; set; } = 0;

        int[,] Field { get; set; }=null;

        public MineSweaper()
        {
            Random rnd = new Random();
            int GeneratedMine = 0;
            // Asks again until every value is at least 1 and the board has room for all the mines.
            // The check multiplies as long, so a large row count times column count cannot
            // overflow.
            do
            {
                try
                {
                    Console.Write("number of row : ");
                    this.Row = int.Parse(Console.ReadLine());
                    Console.Write("number of column : ");
                    this.Column = int.Parse(Console.ReadLine());
                    Console.Write("number of mine : ");
                    this.Mine = int.Parse(Console.ReadLine());
                }
                catch (Exception e) when (e is FormatException || e is OverflowException)
                {
                    // An answer that is not a number, or too large for an int, is refused like a size
                    // below 1, so the prompts start again.
                    this.Row = 0;
                }
            } while (1 > Row || 1 > Column || 1 > Mine || (long)Row * Column < Mine);

            // Column c sits at screen x = 8 + 3c and row r at y = 1 + r. With 10 columns, x runs
            // from 8 to 35, and BoardX gives (35 - 8) / 3 = 9.
            PlayerCursor = new Cursor(Column - 1, Row - 1, 8, 1, 3, 1);
            Field = new int[Row, Column];

            // Makes passes until there are enough mines. Cells already holding MINE are skipped,
            // other cells are rolled again on each pass, and placement stops partway through a
            // pass once Mine is reached.
            do
            {
                for (int i = 0; i < Row; i++)
                {
                    for (int j = 0; j < Column; j++)
                    {
                        if (GeneratedMine < Mine && Field[i, j] != MINE)
                        {
                            // rnd.Next(25) gives 0 to 24, and only 24 / 24 equals 1. So a cell
                            // becomes MINE with a chance of 1 in 25, and 0 otherwise.
                            Field[i, j] = rnd.Next(25) / 24 * MINE;
                            if (Field[i, j] == MINE)
                            {
                                GeneratedMine++;
                            }
                        }
                    }
                }
            } while (GeneratedMine < Mine);
        }

        public void Main()
        {
            Console.Clear();
            View();
            // Open returns true only on a mine or a finished board, so Enter on a safe cell keeps
            // the loop going.
            do {
                Input();
            } while (!Open(PlayerCursor.BoardY, PlayerCursor.BoardX));
            Console.WriteLine("GAME OVER...");
            Console.ReadKey();
        }

        /// <summary>
        /// キーボード入力受付
        /// </summary>
        private void Input() {

            View();
            Console.SetCursorPosition(PlayerCursor.X, PlayerCursor.Y);

            // Arrow keys move the cursor inside its bounds and Enter returns the position. Any
            // other key only redraws.
            while (true)
            {
                var key = Console.ReadKey();
                switch (key.Key) {
                    case ConsoleKey.UpArrow:
                        PlayerCursor.YLess();
                        break;
                    case ConsoleKey.DownArrow:
                        PlayerCursor.YAdd();
                        break;
                    case ConsoleKey.LeftArrow:
                        PlayerCursor.XLess();
                        break;
                    case ConsoleKey.RightArrow:
                        PlayerCursor.XAdd();
                        break;
                    case ConsoleKey.Enter:
                        return;
                }
                View();
                Console.SetCursorPosition(PlayerCursor.X, PlayerCursor.Y);
            }
        }

        /// <summary>
        /// フィールドを描画
        /// </summary>
        private void View() {

            Console.SetCursorPosition(0, 0);
            // With offset 8 and interval 3 this writes 6 spaces, the width of a row label "  0 :
            // ". That lines the column numbers up with the cells.
            for (int i = 0; i <= PlayerCursor.OffsetX - PlayerCursor.IntervalX; i++)
            {
                Console.Write(' ');
            }

            for (int i = 0; i < Field.GetLength(1); i++)
            {
                Console.Write("{0, " + PlayerCursor.IntervalX + "}", i);
            }

            Console.Write("\n");

            for (int i = 0; i < Field.GetLength(0); i++) {
                Console.Write("{0, " + PlayerCursor.IntervalX + "} : ", i);
                for (int j = 0; j < Field.GetLength(1); j++) {
                    if ((Field[i, j] & OPENED) == OPENED)
                    {
                        // Shows the count without the OPENED flag. Mines are never opened, so they
                        // are never shown.
                        Console.Write("{0, " + PlayerCursor.IntervalX + "}", (Field[i, j] & NUMMASK).ToString());
                    }else
                    {
                        // Prints IntervalX - 1 spaces and then an underscore, the same width as an
                        // opened cell.
                        for (int k = 0; k <= PlayerCursor.IntervalX - 2; k++)
                        {
                            Console.Write(' ');
                        }
                        Console.Write("_");
                    }
                }
                Console.Write("\n");
            }
        }

        /// <summary>
        /// 対象のマスを開く
        /// </summary>
        private bool Open(int r, int c) {
            if (Field[r, c] == MINE) {
                Console.SetCursorPosition(0, Row + 1);
                Console.WriteLine("BANG!");
                return true;
            }
            // The flag is set before the flood fill below, so the recursion cannot come back to
            // this cell.
            Field[r, c] |= OPENED;
            int Rcount = 0;
            for(int i=-1; i <= 1; i++)
            {
                for(int j=-1; j <= 1; j++)
                {
                    if(i == j && i == 0)
                    {
                        continue;
                    }
                    else if(i + r < this.Field.GetLength(0) && i + r >= 0 && j + c < this.Field.GetLength(1) && j + c >= 0)
                    {
                        if(Field[i + r, j + c] == MINE)
                        {
                            Rcount++;
                        }
                    }
                }
            }
            // The count is at most 8, so it fits under NUMMASK. Opening the cell again ORs in the
            // same value.
            Field[r, c] |= Rcount;
            // A cell with no neighbouring mines opens its closed neighbours, which cannot be
            // mines. This spreads through connected empty areas, and the return values of the
            // recursive calls are ignored.
            if (Rcount == 0)
            {
                for (int i = -1; i <= 1; i++)
                {
                    for (int j = -1; j <= 1; j++)
                    {
                        if (i == j && i == 0)
                        {
                            continue;
                        }
                        else if (i + r < this.Field.GetLength(0) && i + r >= 0 && j + c < this.Field.GetLength(1) && j + c >= 0)
                        {
                            if((Field[r + i, c + j] & OPENED) != OPENED)
                            {
                                Open(r + i, c + j);
                            }
                        }
                    }
                }
            }
            // The board is complete once no cell is both closed and not a mine.
            for(int i=0; i < this.Field.GetLength(0); i++)
            {
                for(int j=0; j < this.Field.GetLength(1); j++)
                {
                    if ((Field[i, j] & OPENED) != OPENED && Field[i, j] != MINE)
                    {
                        return false;
                    }
                }
            }
            View();
            Console.WriteLine("complete");
            return true;
        }
    }
}
