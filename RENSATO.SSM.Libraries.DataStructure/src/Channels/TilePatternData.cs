/*
 * Describes a screen tile layout as a grid size plus a list of rectangles, each with a top-left
 * cell and row and column spans, and supplies ready-made layouts. MakeTilePatternData builds
 * uniform grids, filling every cell with a 1x1 tile. MakeTilePaternData (camera) and
 * MakeMapTilePaternData (map) build layouts with one large tile: they add that tile first, then a
 * 1x1 tile for every cell it does not cover. A few getters build their rectangles by hand. Every
 * static getter creates a new object on each call, so callers can modify the result without
 * affecting other callers.
 */
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    public class TilePatternData : BaseConfig
    {
        /// <summary>
        /// No factory in this class sets this field, and Equals does not compare it.
        /// </summary>
        public long m_nCreateTime;
        public int m_nTotalRows;
        public int m_nTotalColums;
        /// <summary>
        /// Tiles are kept in the order they were added. Equals compares by index, so two layouts
        /// holding the same rectangles in a different order are not equal.
        /// </summary>
        public List<TileRect> m_lstTileRect;
        public SCREEN_MODE ScreenMode;

        /// <summary>
        /// m_nX is the zero-based column and m_nY the zero-based row of the top-left cell. A tile
        /// covers columns m_nX to m_nX+m_nColumnSpan-1 and rows m_nY to m_nY+m_nRowSpan-1.
        /// </summary>
        public class TileRect
        {
            public int m_nRowSpan;
            public int m_nColumnSpan;
            public int m_nX;
            public int m_nY;
        }

        public TilePatternData()
            : base(CONFIGURATION_TYPE.TILE_PATTERN_DATA)
        {
            m_lstTileRect = new List<TileRect>();
        }

        /// <summary>
        /// Columns come first here, unlike MakeTilePaternData, which takes rows first. Tiles are
        /// appended row by row, left to right: for (3, 2) the (x,y) order is
        /// (0,0),(1,0),(2,0),(0,1),(1,1),(2,1), six tiles. A zero or negative count leaves the list
        /// empty. Name is not set.
        /// </summary>
        public static TilePatternData MakeTilePatternData(int columCount, int rowCount)
        {
            TilePatternData retPattern = new TilePatternData();
            retPattern.m_nTotalColums = columCount;
            retPattern.m_nTotalRows = rowCount;
            retPattern.ScreenMode = SCREEN_MODE.CAMERA;
            
            for (int rows = 0; rows < rowCount; rows++)
            {
                for (int col = 0; col < columCount; col++)
                {
                    var tileRect = new TileRect();
                    tileRect.m_nX = col;
                    tileRect.m_nY = rows;
                    tileRect.m_nColumnSpan = 1;
                    tileRect.m_nRowSpan = 1;
                    retPattern.m_lstTileRect.Add(tileRect);
                }
            }
            return retPattern;

        }

        /// <summary>
        /// Only ScreenMode, the grid size and each tile's position and spans are compared, pairwise
        /// by index. Name, m_nCreateTime and any BaseConfig fields take no part.
        /// </summary>
        public override bool Equals(object compareRequiredObject)
        {
            if (compareRequiredObject == null)
                return false;
            if (ReferenceEquals(this, compareRequiredObject))
                return true;

            TilePatternData other = compareRequiredObject as TilePatternData;
            if (other == null)
                return false;

            bool isEqual = true;
            // Matching the counts first keeps the indexed loop inside both lists.
            if (other.ScreenMode == this.ScreenMode && other.m_nTotalColums == this.m_nTotalColums && other.m_nTotalRows == this.m_nTotalRows && other.m_lstTileRect.Count == this.m_lstTileRect.Count)
            {
                for (int index = 0; index < other.m_lstTileRect.Count; index++)
                {
                    if (other.m_lstTileRect[index].m_nX != this.m_lstTileRect[index].m_nX || other.m_lstTileRect[index].m_nY != this.m_lstTileRect[index].m_nY || other.m_lstTileRect[index].m_nColumnSpan != this.m_lstTileRect[index].m_nColumnSpan || other.m_lstTileRect[index].m_nRowSpan != this.m_lstTileRect[index].m_nRowSpan)
                    {
                        isEqual = false;
                        break;
                    }
                }
            }
            else
            {
                isEqual = false;
            }
            return isEqual;
        }

        #region Base pattern
        /// <summary>
        /// Each square Base getter calls MakeTilePatternData on every access and returns a fresh
        /// grid of N*N 1x1 tiles; for example, Base4x4 yields 16.
        /// </summary>
        public static TilePatternData Base1x1
        {
            get
            {
                // 1 1 
                return MakeTilePatternData(1, 1);
            }
        }
        public static TilePatternData Base2x2
        {
            get
            {
                // 2 2
                return MakeTilePatternData(2, 2);
            }
        }
        public static TilePatternData Base3x3
        {
            get
            {
                // 3 3
                return MakeTilePatternData(3, 3);
            }
        }
        public static TilePatternData Base4x4
        {
            get
            {
                // 4 4
                return MakeTilePatternData(4, 4);
            }
        }
        public static TilePatternData Base5x5
        {
            get
            {
                return MakeTilePatternData(5, 5);
            }
        }
        public static TilePatternData Base6x6
        {
            get
            {
                return MakeTilePatternData(6, 6);
            }
        }
        public static TilePatternData Base7x7
        {
            get
            {
                return MakeTilePatternData(7, 7);
            }
        }
        public static TilePatternData Base8x8
        {
            get
            {
                return MakeTilePatternData(8, 8);
            }
        }
        /// <summary>
        /// MakeTilePatternData takes columns first, so this is 9 columns by 8 rows, 72 tiles.
        /// </summary>
        public static TilePatternData Base9x8
        {
            get
            {
                return MakeTilePatternData(9, 8);
            }
        }
        public static TilePatternData Base9x9
        {
            get
            {
                return MakeTilePatternData(9, 9);
            }
        }
        public static TilePatternData Base10x10
        {
            get
            {
                return MakeTilePatternData(10, 10);
            }
        }        
        public static TilePatternData Base11x11
        {
            get
            {
                return MakeTilePatternData(11, 11);
            }
        }
        /// <summary>
        /// 12 columns by 11 rows, 132 tiles.
        /// </summary>
        public static TilePatternData Base12x11
        {
            get
            {
                return MakeTilePatternData(12, 11);
            }
        }

        /// <summary>
        /// A 3x3 grid with a 2x2 tile at the top-left covering cells 0..1 in both directions. The
        /// loop skips those four cells and adds the other five as 1x1 tiles, giving six tiles with
        /// the large one first. Of the hand-built camera patterns, only this one also sets Name.
        /// </summary>
        public static TilePatternData Base1_5
        {
            get
            {
                int TOTAL_COLUMN = 3;
                int TOTAL_ROW = 3;
                TilePatternData retPattern = new TilePatternData();
                retPattern.m_nTotalRows = TOTAL_ROW;
                retPattern.m_nTotalColums = TOTAL_COLUMN;
                retPattern.ScreenMode = SCREEN_MODE.CAMERA;
                retPattern.Name = "Base1_5";

                var tileRect = new TileRect();
                tileRect.m_nY = 0;
                tileRect.m_nX = 0;
                tileRect.m_nRowSpan = 2;
                tileRect.m_nColumnSpan = 2;
                // Inclusive end cell of the large tile: 0 + 2 - 1 = 1 in both directions.
                int cellEndX = tileRect.m_nX + tileRect.m_nColumnSpan - 1;
                int cellEndY = tileRect.m_nY + tileRect.m_nRowSpan - 1;
                retPattern.m_lstTileRect.Add(tileRect);

                for (int rows = 0; rows < TOTAL_ROW; rows++)
                {
                    for (int col = 0; col < TOTAL_COLUMN; col++)
                    {
                        if (rows >= tileRect.m_nY && rows <= cellEndY && col >= tileRect.m_nX && col <= cellEndX)
                            continue;

                        var tileRectNormal = new TileRect();
                        tileRectNormal.m_nY = rows;
                        tileRectNormal.m_nX = col;
                        tileRectNormal.m_nRowSpan = 1;
                        tileRectNormal.m_nColumnSpan = 1;
                        retPattern.m_lstTileRect.Add(tileRectNormal);
                    }
                }

                return retPattern;
            }
        }
        /// <summary>
        /// Same scheme on a 4x4 grid with a 3x3 tile at the top-left: 16 - 9 = 7 small tiles follow
        /// the large one.
        /// </summary>
        public static TilePatternData Base1_7
        {
            get
            {
                int TOTAL_COLUMN = 4;
                int TOTAL_ROW = 4;
                TilePatternData retPattern = new TilePatternData();
                retPattern.m_nTotalRows = TOTAL_ROW;
                retPattern.m_nTotalColums = TOTAL_COLUMN;
                retPattern.ScreenMode = SCREEN_MODE.CAMERA;

                var tileRect = new TileRect();
                tileRect.m_nY = 0;
                tileRect.m_nX = 0;
                tileRect.m_nRowSpan = 3;
                tileRect.m_nColumnSpan = 3;
                int cellEndX = tileRect.m_nX + tileRect.m_nColumnSpan - 1;
                int cellEndY = tileRect.m_nY + tileRect.m_nRowSpan - 1;
                retPattern.m_lstTileRect.Add(tileRect);

                for (int rows = 0; rows < TOTAL_ROW; rows++)
                {
                    for (int col = 0; col < TOTAL_COLUMN; col++)
                    {
                        if (rows >= tileRect.m_nY && rows <= cellEndY && col >= tileRect.m_nX && col <= cellEndX)
                            continue;

                        var tileRectNormal = new TileRect();
                        tileRectNormal.m_nY = rows;
                        tileRectNormal.m_nX = col;
                        tileRectNormal.m_nRowSpan = 1;
                        tileRectNormal.m_nColumnSpan = 1;
                        retPattern.m_lstTileRect.Add(tileRectNormal);
                    }
                }
                return retPattern;
            }
        }
        /// <summary>
        /// Two 2x2 tiles side by side fill rows 0 and 1. The loop therefore starts at row 2 and
        /// adds the 8 cells of the bottom two rows without any overlap test.
        /// </summary>
        public static TilePatternData Base2_8
        {
            get
            {
                int TOTAL_COLUMN = 4;
                int TOTAL_ROW = 4;
                TilePatternData retPattern = new TilePatternData();
                retPattern.m_nTotalRows = TOTAL_ROW;
                retPattern.m_nTotalColums = TOTAL_COLUMN;
                retPattern.ScreenMode = SCREEN_MODE.CAMERA;

                var tileRect = new TileRect();
                tileRect.m_nY = 0;
                tileRect.m_nX = 0;
                tileRect.m_nRowSpan = 2;
                tileRect.m_nColumnSpan = 2;
                retPattern.m_lstTileRect.Add(tileRect);

                tileRect = new TileRect();
                tileRect.m_nY = 0;
                tileRect.m_nX = 2;
                tileRect.m_nRowSpan = 2;
                tileRect.m_nColumnSpan = 2;
                retPattern.m_lstTileRect.Add(tileRect);

                for (int rows = 2; rows < TOTAL_ROW; rows++)
                {
                    for (int col = 0; col < TOTAL_COLUMN; col++)
                    {

                        var tileRectNormal = new TileRect();
                        tileRectNormal.m_nY = rows;
                        tileRectNormal.m_nX = col;
                        tileRectNormal.m_nRowSpan = 1;
                        tileRectNormal.m_nColumnSpan = 1;
                        retPattern.m_lstTileRect.Add(tileRectNormal);
                    }
                }
                return retPattern;
            }
        }
        /// <summary>
        /// A 5x5 grid with a 3x3 tile at (1,1), covering cells 1..3 in both directions, surrounded
        /// by 16 small tiles.
        /// </summary>
        public static TilePatternData Base1_16
        {
            get
            {
                int TOTAL_COLUMN = 5;
                int TOTAL_ROW = 5;
                TilePatternData retPattern = new TilePatternData();
                retPattern.m_nTotalRows = TOTAL_ROW;
                retPattern.m_nTotalColums = TOTAL_COLUMN;
                retPattern.ScreenMode = SCREEN_MODE.CAMERA;

                var tileRect = new TileRect();
                tileRect.m_nY = 1;
                tileRect.m_nX = 1;
                tileRect.m_nRowSpan = 3;
                tileRect.m_nColumnSpan = 3;

                int cellEndX = tileRect.m_nX + tileRect.m_nColumnSpan - 1;
                int cellEndY = tileRect.m_nY + tileRect.m_nRowSpan - 1;

                for (int rows = 0; rows < TOTAL_ROW; rows++)
                {
                    for (int col = 0; col < TOTAL_COLUMN; col++)
                    {
                        // The large tile is added when the scan reaches its top-left cell, so it
                        // lands at index 6, after row 0 and cell (0,1), rather than first. The
                        // covered test below then skips that cell and the rest of the tile.
                        if (tileRect.m_nY == rows && tileRect.m_nX == col)
                        {
                            retPattern.m_lstTileRect.Add(tileRect);
                        }
                        if (rows >= tileRect.m_nY && rows <= cellEndY && col >= tileRect.m_nX && col <= cellEndX)
                            continue;

                        var tileRectNormal = new TileRect();
                        tileRectNormal.m_nY = rows;
                        tileRectNormal.m_nX = col;
                        tileRectNormal.m_nRowSpan = 1;
                        tileRectNormal.m_nColumnSpan = 1;
                        retPattern.m_lstTileRect.Add(tileRectNormal);
                    }
                }

                return retPattern;
            }
        }
        #endregion
        #region SQURE PATTERN
        /// <summary>
        /// These are uniform grids with columns first: SQURE_4X3 gives 4 columns, 3 rows and 12
        /// tiles.
        /// </summary>
        public static TilePatternData SQURE_3X2
        {
            get
            {
                return MakeTilePatternData(3, 2);
            }
        }
        public static TilePatternData SQURE_4X3
        {
            get
            {
                return MakeTilePatternData(4, 3);
            }
        }
        public static TilePatternData SQURE_5X4
        {
            get
            {
                return MakeTilePatternData(5, 4);
            }
        }
        public static TilePatternData SQURE_6X5
        {
            get
            {
                return MakeTilePatternData(6, 5);
            }
        }
        #endregion
        #region CUSTOM_PATTERN
        /// <summary>
        /// A 2x2 tile at the top-left of a 3x3 grid plus 5 small tiles, with ScreenMode and Name
        /// left at their defaults.
        /// </summary>
        public static TilePatternData CUSTOM_T6
        {
            get
            {
                return MakeTilePaternData(3, 3, 0, 0, 2, 2);
            }
        }        
        public static TilePatternData CUSTOM_T8
        {
            get
            {
                return MakeTilePaternData(4, 4, 0, 0, 3, 3);
            }
        }
        public static TilePatternData CUSTOM_T10
        {
            get
            {
                return MakeTilePaternData(5, 5, 0, 0, 4, 4);
            }
        }
        /// <summary>
        /// Builds two 2x2 tiles across rows 0 and 1 followed by eight small tiles, the same
        /// rectangles as Base2_8, but ScreenMode is not set.
        /// </summary>
        public static TilePatternData CUSTOM_T10_2
        {
            get
            {
                int TOTAL_COLUMN = 4;
                int TOTAL_ROW = 4;
                TilePatternData retPattern = new TilePatternData();
                retPattern.m_nTotalRows = TOTAL_ROW;
                retPattern.m_nTotalColums = TOTAL_COLUMN;

                var tileRect = new TileRect();
                tileRect.m_nX = 0;
                tileRect.m_nY = 0;
                tileRect.m_nRowSpan = 2;
                tileRect.m_nColumnSpan = 2;

                retPattern.m_lstTileRect.Add(tileRect);

                tileRect = new TileRect();
                tileRect.m_nX = 2;
                tileRect.m_nY = 0;
                tileRect.m_nRowSpan = 2;
                tileRect.m_nColumnSpan = 2;

                retPattern.m_lstTileRect.Add(tileRect);

                // These ends come from the second large tile (x 2..3, y 0..1), giving cellEndX 3
                // and cellEndY 1. Because the test below uses 0 as the lower bounds, every cell of
                // rows 0 and 1 counts as covered.
                int cellEndX = tileRect.m_nX + tileRect.m_nColumnSpan - 1;
                int cellEndY = tileRect.m_nY + tileRect.m_nRowSpan - 1;

                for (int rows = 0; rows < TOTAL_ROW; rows++)
                {
                    for (int col = 0; col < TOTAL_COLUMN; col++)
                    {
                        // rows < 0 and col < 0 never hold and col > 3 never holds inside the loop,
                        // so only rows 2 and 3 pass, adding 8 tiles.
                        if (rows < 0 || rows > cellEndY || col < 0 || col > cellEndX)
                        {
                            tileRect = new TileRect();
                            tileRect.m_nY = rows;
                            tileRect.m_nX = col;
                            tileRect.m_nRowSpan = 1;
                            tileRect.m_nColumnSpan = 1;
                            retPattern.m_lstTileRect.Add(tileRect);
                        }
                    }
                }

                return retPattern;
            }
        }
        /// <summary>
        /// A 4x4 grid with a 2x2 tile in the bottom-right corner (cells 2..3), leaving 12 small
        /// tiles.
        /// </summary>
        public static TilePatternData CUSTOM_T11
        {
            get
            {
                return MakeTilePaternData(4, 4, 2, 2, 2, 2);
            }
        }
        /// <summary>
        /// A 6x6 grid with a 5x5 tile at the top-left, leaving 36 - 25 = 11 small tiles.
        /// </summary>
        public static TilePatternData CUSTOM_T12
        {
            get
            {
                return MakeTilePaternData(6, 6, 0, 0, 5, 5);
            }
        }
        /// <summary>
        /// A 4x4 grid with a 2x2 tile in the centre (cells 1..2), leaving 12 small tiles.
        /// </summary>
        public static TilePatternData CUSTOM_T13
        {
            get
            {
                return MakeTilePaternData(4, 4, 1, 1, 2, 2);
            }
        }
        /// <summary>
        /// A 5x5 grid with a 3x3 tile at (1,1) and 16 small tiles. These are the same rectangles as
        /// Base1_16, but here the large tile is first in the list, so Equals reports the two as
        /// different.
        /// </summary>
        public static TilePatternData CUSTOM_T17
        {
            get
            {
                return MakeTilePaternData(5, 5, 1, 1, 3, 3);
            }
        }
        /// <summary>
        /// A 6x6 grid with a 4x4 tile at (1,1), leaving 36 - 16 = 20 small tiles.
        /// </summary>
        public static TilePatternData CUSTOM_T21
        {
            get
            {
                return MakeTilePaternData(6, 6, 1, 1, 4, 4);
            }
        }
        #endregion
        #region MDVMS 추가 CUSTOM_PATTERN

        /// <summary>
        /// All three _M getters pass the same arguments as CUSTOM_T11, so they return identical
        /// layouts.
        /// </summary>
        public static TilePatternData CUSTOM_T5_M
        {
            get
            {
                return MakeTilePaternData(4, 4, 2, 2, 2, 2);
            }
        }
        public static TilePatternData CUSTOM_T6_M
        {
            get
            {
                return MakeTilePaternData(4, 4, 2, 2, 2, 2);
            }
        }
        public static TilePatternData CUSTOM_T7_M
        {
            get
            {
                return MakeTilePaternData(4, 4, 2, 2, 2, 2);
            }
        }
        #endregion

        /// <summary>
        /// Takes rows, then columns, then the large tile's x (column), y (row), rowSpan and
        /// columnSpan. The large tile is added first, then each cell outside its inclusive range
        /// gets a 1x1 tile. Example (4,4,2,2,2,2): the ends are 2+2-1=3, so rows 2..3 by columns
        /// 2..3 are skipped and 12 small tiles follow. ScreenMode and Name are not set, and spans
        /// running past the grid are not clipped.
        /// </summary>
        public static TilePatternData MakeTilePaternData(int totalRows, int totalColumns, int x, int y, int rowSpan, int columnSpan)
        {
            TilePatternData retPattern = new TilePatternData();
            retPattern.m_nTotalRows = totalRows;
            retPattern.m_nTotalColums = totalColumns;

            var tileRect = new TileRect();
            tileRect.m_nX = x;
            tileRect.m_nY = y;
            tileRect.m_nRowSpan = rowSpan;
            tileRect.m_nColumnSpan = columnSpan;

            retPattern.m_lstTileRect.Add(tileRect);

            int cellEndX = tileRect.m_nX + tileRect.m_nColumnSpan - 1;
            int cellEndY = tileRect.m_nY + tileRect.m_nRowSpan - 1;

            for (int rows = 0; rows < totalRows; rows++)
            {
                for (int col = 0; col < totalColumns; col++)
                {
                    // A cell lies outside the large tile as soon as any one bound fails, hence the
                    // ORs.
                    if (rows < y || rows > cellEndY || col < x || col > cellEndX)
                    {
                        tileRect = new TileRect();
                        tileRect.m_nY = rows;
                        tileRect.m_nX = col;
                        tileRect.m_nRowSpan = 1;
                        tileRect.m_nColumnSpan = 1;
                        retPattern.m_lstTileRect.Add(tileRect);
                    }
                }
            }
            return retPattern;

        }

        #region MAPTilePattern 정의
        /// <summary>
        /// Same algorithm as MakeTilePaternData, but the result is marked SCREEN_MODE.MAP and named
        /// with tilePatternName, which is empty if omitted.
        /// </summary>
        public static TilePatternData MakeMapTilePaternData(int totalRows, int totalColumns, int x, int y, int rowSpan, int columnSpan, string tilePatternName = "")
        {
            TilePatternData retPattern = new TilePatternData();
            retPattern.m_nTotalRows = totalRows;
            retPattern.m_nTotalColums = totalColumns;
            retPattern.ScreenMode = SCREEN_MODE.MAP;
            retPattern.Name = tilePatternName;

            var tileRect = new TileRect();
            tileRect.m_nX = x;
            tileRect.m_nY = y;
            tileRect.m_nRowSpan = rowSpan;
            tileRect.m_nColumnSpan = columnSpan;

            retPattern.m_lstTileRect.Add(tileRect);

            int cellEndX = tileRect.m_nX + tileRect.m_nColumnSpan - 1;
            int cellEndY = tileRect.m_nY + tileRect.m_nRowSpan - 1;

            for (int rows = 0; rows < totalRows; rows++)
            {
                for (int col = 0; col < totalColumns; col++)
                {
                    if (rows < y || rows > cellEndY || col < x || col > cellEndX)
                    {
                        tileRect = new TileRect();
                        tileRect.m_nY = rows;
                        tileRect.m_nX = col;
                        tileRect.m_nRowSpan = 1;
                        tileRect.m_nColumnSpan = 1;
                        retPattern.m_lstTileRect.Add(tileRect);
                    }
                }
            }
            return retPattern;
        }

        /// <summary>
        /// Starts from a 4x4 grid of 16 1x1 tiles and inserts a 4x4 tile covering the whole grid at
        /// index 0. The result holds 17 overlapping tiles, and the small ones are kept.
        /// </summary>
        public static TilePatternData MapPatternFree
        {
            get
            {
                TilePatternData retMapPatternFree = MakeTilePatternData(4, 4);
                retMapPatternFree.ScreenMode = SCREEN_MODE.MAP_FREESTYLE;
                retMapPatternFree.Name = "MapPatternFree";

                var tileRect = new TileRect();
                tileRect.m_nX = 0;
                tileRect.m_nY = 0;
                tileRect.m_nColumnSpan = 4;
                tileRect.m_nRowSpan = 4;

                retMapPatternFree.m_lstTileRect.Insert(0, tileRect);

                return retMapPatternFree;
            }
        }
        // 4x4 cell에서 1x(4~3배)
        public static TilePatternData MapPattern1_4
        {
            get
            {
                // rowSpan 4 and columnSpan 3 make the large tile cover columns 0..2 of all four
                // rows, so column 3 supplies 4 small tiles.
                return MakeMapTilePaternData(4, 4, 0, 0, 4, 3, "MapPattern1_4");
            }
        }
        // 4x4 cell에서 1x(7배)
        public static TilePatternData MapPattern1_7
        {
            get
            {
                return MakeMapTilePaternData(4, 4, 0, 0, 3, 3, "MapPattern1_7");
            }
        }
        // 3x3 cell에서 1x(5배)
        public static TilePatternData MapPattern1_5
        {
            get
            {
                return MakeMapTilePaternData(3, 3, 0, 0, 2, 2, "MapPattern1_5");
            }
        }
        // 4x4 cell에서 1x(12배)
        public static TilePatternData MapPattern1_12
        {
            get
            {
                return MakeMapTilePaternData(4, 4, 1, 1, 2, 2, "MapPattern1_12");
            }
        }
        // 2x2 cell에서 1x(3배)
        public static TilePatternData MapPattern1_3
        {
            get
            {
                // The large tile is a single cell at (0,0), so all four tiles are 1x1, with the
                // passed-in one first.
                return MakeMapTilePaternData(2, 2, 0, 0, 1, 1, "MapPattern1_3");
            }
        }
        // 5x5 cell에서 1x(16배)
        public static TilePatternData MapPattern1_16
        {
            get
            {
                return MakeMapTilePaternData(5, 5, 1, 1, 3, 3, "MapPattern1_16");
            }
        }
        // 6x6 cell에서 1x(20배)
        public static TilePatternData MapPattern1_20
        {
            get
            {
                return MakeMapTilePaternData(6, 6, 1, 1, 4, 4, "MapPattern1_20");
            }
        }
        // 1x(9배)
        public static TilePatternData MapPattern1_9
        {
            get
            {
                // A 5x5 grid with a 4x4 tile at the top-left leaves 25 - 16 = 9 small tiles.
                return MakeMapTilePaternData(5, 5, 0, 0, 4, 4, "MapPattern1_9");
            }
        }
        // 1x(11 배)
        public static TilePatternData MapPattern1_11
        {
            get
            {
                return MakeMapTilePaternData(6, 6, 0, 0, 5, 5, "MapPattern1_11");
            }
        }
        #endregion
    }
}
