/*
 * Builds a 4x4 grid of 38-pixel tiles that starts at (590, 300). Each tile has 4 hit points and an
 * angle code chosen by its place in the grid: corners, edges or interior. It then sets
 * SkyscraperRectangle to cover the grid.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LuftTragen.Managers.Misc;

namespace LuftTragen.Managers
{
    class TileManager
    {
        public Rectangle SkyscraperRectangle;
        /// <summary>
        /// The tile matrix
        /// </summary>
        public Tile[,] TileArray = new Tile[4, 4];

        /// <summary>
        /// initialize the tiles om the building
        /// </summary>
        public void initialize()
        {
            //create a new Tile class
            Tile tile = new Tile();

           
            // The foreach only counts the 16 cells. index1 is the column and index2 is the row,
            // and both are advanced by hand below.
            int index1 = 0;
            int index2 = 0;
            int tileX = 590;
            int tileY = 300;


            //and cycler geometri an adds
            foreach (var element in TileArray)
            {
                //set hitapoints
                TileArray[index1, index2] = new Tile();
                // The tile's fields are set through this local and then stored back into the same
                // cell.
                tile = TileArray[index1, index2];
                tile.exist = true;
                tile.hitpoints = 4;

                tile.tileBoundaries.Width = 38;
                tile.tileBoundaries.Height = 38;

                // For example, column 2 and row 1 give x = 590 + 2*38 = 666 and y = 300 + 38 =
                // 338.
                tile.position.X = tileX + (index1 * tile.tileBoundaries.Width);
                tile.position.Y = tileY + (index2 * tile.tileBoundaries.Height);
                // Integer division makes the origin 19, the centre of a 38-pixel tile.
                tile.origin.X = tile.tileBoundaries.Width / 2;
                tile.origin.Y = tile.tileBoundaries.Height / 2;
                tile.color = Color.White;

                //This gets the iondex0 in the array
                if (index1 == 0 && index2 == 0) { tile.angle = 7; }

                // Columns 1 and 2 get 8 on the top row and 2 on the bottom row. Their middle rows
                // get 5, which is all four interior tiles.
                if (index1 == 1 || index1 == 2 )
                {

                    if (index2 == 0 ) { tile.angle = 8; }
                    if (index2 == 3 ) { tile.angle = 2; }
                    if (index2 > 0 && index2 < 3 ) { tile.angle = 5; }
                    
                }


                if (index1==3 && index2 == 0) { tile.angle = 9; }


                // Middle rows take 4 in the left column and 6 in the right; the corners are set
                // separately.
                if (index2 == 1 || index2 == 2)
                {
                    if (index1 == 0 ) { tile.angle = 4; }
                    if (index1 == 3) { tile.angle = 6; }
                    
                }


                if (index1 == 0 && index2 == 3) { tile.angle = 1; }

                if (index1 == 3 && index2 == 3) { tile.angle = 3; }

                this.TileArray[index1, index2] = tile;
             

                index1++;
                
                // The column wraps after 4, which moves to the next row.
                if (index1 == 4)
                {
                    index1 = 0;
                    index2++;

                  
                }
                
            }
            

            //scale the X & Y
            SkyscraperRectangle.X = tileX;
            SkyscraperRectangle.Y = tileY;
            // The width is 4*38 minus the origin of 19, which gives 133; the height is computed
            // the same way. The last tile's sizes serve because every tile shares them.
            SkyscraperRectangle.Width = (tile.tileBoundaries.Width + tile.tileBoundaries.Width + tile.tileBoundaries.Width + tile.tileBoundaries.Width) - (int)tile.origin.X;
            SkyscraperRectangle.Height = (tile.tileBoundaries.Height + tile.tileBoundaries.Height + tile.tileBoundaries.Height + tile.tileBoundaries.Height) - (int)tile.origin.Y;

        }
    }
}
