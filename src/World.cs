/*
 * Holds the tile grid, sized by dividing the pixel area by the tile size, so 896 by 640 with
 * 32-pixel tiles gives 28 by 20 cells. genMap seeds random types and then smooths them over
 * several rounds, each cell leaning toward types that are common and near. Render draws the grid
 * one texture at a time.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TribbleExtinction
{
    public class World
    {
        /// <summary>
        /// Type numbers double as indexes into tileTex and into each Tile's weights.
        /// </summary>
        private static int ForestTile = 0;
        public Tile[,] map;
        public int gridHeight, gridWidth, tileSize;
        private static int GrassTile = 1;

        private static int RockyTile = 2;
        Texture2D[] tileTex;
        private static int WaterTile = 3;
        public World(Game1 cGame, int width, int height, int tileSize)
        {
            gridHeight = height / tileSize;
            gridWidth = width / tileSize;
            this.tileSize = tileSize;
            tileTex = new Texture2D[4];
            // Cells start as new Tiles with TileType 0 until genMap assigns types.
            map = new Tile[gridWidth, gridHeight];
            tileTex[ForestTile] = Program.masterGame.Content.Load<Texture2D>("Forest");
            tileTex[GrassTile] = Program.masterGame.Content.Load<Texture2D>("grass");
            tileTex[RockyTile] = Program.masterGame.Content.Load<Texture2D>("rocky");
            tileTex[WaterTile] = Program.masterGame.Content.Load<Texture2D>("water");
            for (int i = 0; i < gridWidth; i++)
                for (int j = 0; j < gridHeight; j++)
                    map[i, j] = new Tile();
        }
        private void genMap(int numIter)
        {
            // tempMap holds last round's types, so every cell in a round reads the same snapshot
            // while map is rewritten.
            Tile[,] tempMap = new Tile[gridWidth, gridHeight];
            RandomGood rand = Program.game.rand;
            for (int i = 0; i < gridWidth; i++)
                for (int j = 0; j < gridHeight; j++)
                {
                    tempMap[i, j] = new Tile();
                    tempMap[i, j].TileType = rand.Next(0, 4);
                    map[i, j].TileType = tempMap[i, j].TileType;
                }
            for (int k = 0; k < numIter; k++)
            {
                for (int i = 0; i < gridWidth; i++)
                    for (int j = 0; j < gridHeight; j++)
                    {
                        // Each other cell adds 1 over its Manhattan distance to its type's weight,
                        // so a neighbour one step away adds 1.0 and one at offset (2, 1) adds 1/3;
                        // the cell itself adds 2.0. This visits the whole grid per cell, about
                        // 313,600 steps per round on 28 by 20.
                        for (int x = 0; x < gridWidth; x++)
                            for (int y = 0; y < gridHeight; y++)
                                if (i != x || j != y)
                                    map[i, j].tendencies[tempMap[x, y].TileType] += 1.0 / (Math.Abs(j - y) + Math.Abs(x - i));
                                else
                                    map[i, j].tendencies[tempMap[x, y].TileType] += 2.0;
                        map[i, j].regenTile();
                    }
                // Copying types back only after the full pass keeps every read in the round on the
                // old snapshot.
                for (int i = 0; i < gridWidth; i++)
                    for (int j = 0; j < gridHeight; j++)
                    {
                        tempMap[i, j].TileType = map[i, j].TileType;
                    }
            }
        }
        public void render(SpriteBatch spriteBatch, GameTime cTime)
        {
            // Four passes, one per texture, so draws that share a texture come in a row.
            for (int tileIterator = 0; tileIterator < 4; tileIterator++)
            {
                Texture2D texture = tileTex[tileIterator];
                for (int i = 0; i < gridWidth; i++)
                {
                    for (int j = 0; j < gridHeight; j++)
                    {
                        int type = map[i, j].TileType;
                        if (type == tileIterator)
                        {
                            Rectangle toDraw = new Rectangle(i * tileSize, j * tileSize, tileSize, tileSize);
                            spriteBatch.Draw(texture, toDraw, Color.White);
                        }
                    }
                }
            }
        }
    }
}
