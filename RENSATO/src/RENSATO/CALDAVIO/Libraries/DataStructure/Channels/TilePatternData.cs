/*
 * Describes a screen split into a grid of rows and columns, with a list of tiles that each start
 * at one cell and span whole rows and columns. Static factories build the grids:
 * MakeTilePatternData fills every cell with a 1x1 tile, while MakeTilePaternData and
 * MakeMapTilePaternData place one large tile first and then add a 1x1 tile for each cell it leaves
 * uncovered. The named static properties build a new object on each read, and GetTilePatternData
 * maps a stored Name back to one of them. Equals compares tiles in list order, so the order in
 * which a factory adds tiles is part of the pattern.
 */
using System;
using System.Collections.Generic;
using RENSATO.CALDAVIO.Libraries.DataStructure;
using RENSATO.CALDAVIO.Libraries.DataStructure.Control;
using RENSATO.CALDAVIO.Libraries.Controls;


namespace RENSATO.CALDAVIO.Libraries.DataStructure.Channels
{
    /// <summary>
    /// 화면 타일 패턴 구조체
    /// </summary>
    public class TilePatternData : BaseConfig
    {
        public long m_nCreateTime;
        /// <summary>
        /// Grid height in cells; tile m_nY values index rows from 0 up to this minus one.
        /// </summary>
        public int m_nTotalRows;
        /// <summary>
        /// Grid width in cells; tile m_nX values index columns from 0 up to this minus one.
        /// </summary>
        public int m_nTotalColums;
        //위치 정보는 그림에 따라서 결정되므로 반드시 저장되어서 DeSerialize 과정에서 상속되어야한다.
        public List<TileRect> m_lstTileRect;
        /// <summary>
        /// MakeTilePatternData and the Base patterns set CAMERA, MakeMapTilePaternData sets MAP and
        /// MapPatternFree sets MAP_FREESTYLE; MakeTilePaternData and CUSTOM_T10_2 do not assign it.
        /// Equals compares it, so the same tile layout in two modes is not equal.
        /// </summary>
        public SCREEN_MODE ScreenMode;
       
        /// <summary>
        /// One tile: its top-left cell is at column m_nX and row m_nY, and it covers m_nColumnSpan
        /// columns and m_nRowSpan rows, so its last column is m_nX + m_nColumnSpan - 1.
        /// </summary>
        public class TileRect
        {
            public int m_nRowSpan;
            public int m_nColumnSpan;
            public int m_nX;
            public int m_nY;
        }

        /// <summary>
        /// Uses the BaseConfig hash; the grid size, mode and tiles that Equals compares are not
        /// mixed in.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// 생성자.
        /// </summary>
        public TilePatternData()
            : base(CONFIGURATION_TYPE.TILE_PATTERN_DATA)
        { 
            // The list is created here so each factory can add tiles right after construction.
            m_lstTileRect = new List<TileRect>();
        }


        /// <summary>
        /// Builds a uniform grid of 1x1 tiles, one per cell. The arguments are columns first and
        /// then rows, the reverse of MakeTilePaternData. For example, (3, 2) gives 3 columns and 2
        /// rows: six tiles at (0,0),(1,0),(2,0),(0,1),(1,1),(2,1) as (x,y). Zero or negative counts
        /// skip the loops and leave the list empty.
        /// </summary>
        public static TilePatternData MakeTilePatternData(int columCount, int rowCount, string tilePatternName="")
        {
            TilePatternData tPD = new TilePatternData();
            tPD.m_nTotalColums = columCount;
            tPD.m_nTotalRows = rowCount;
            tPD.ScreenMode = SCREEN_MODE.CAMERA;
            // GetTilePatternData matches on this Name; the default empty name matches none of its
            // cases.
            tPD.Name = tilePatternName;
            
            // The outer loop walks rows (m_nY) and the inner loop walks columns (m_nX), so tiles
            // are stored row by row, which is the order Equals depends on.
            for (int i = 0; i < rowCount; i++)
            for (int j = 0; j < columCount; j++)
            { 
                TileRect tile = new TileRect();
                tile.m_nX = j;
                tile.m_nY = i;
                tile.m_nColumnSpan = 1;
                tile.m_nRowSpan = 1;

                tPD.m_lstTileRect.Add(tile);
            }
        
            return tPD;
        }
        /// <summary>
        /// Two patterns are equal when screen mode, grid size, tile count, and each tile's position
        /// and spans all match pairwise in list order; Name and the base configuration fields are
        /// not compared. MapPattern1_5 and Base1_5 hold the same six tiles but compare unequal,
        /// because one is MAP and the other is CAMERA.
        /// </summary>
        public override bool Equals(object obj1)
        {
            // The argument is cast directly: another type throws InvalidCastException, and null
            // throws NullReferenceException when its ScreenMode is read.
            TilePatternData tpD= (TilePatternData)obj1;
            TilePatternData mpD = this;

            bool bResult = true;
            // The whole-pattern checks run first; matching counts also keep the loop below from
            // indexing past the end of either list.
            if (tpD.ScreenMode == mpD.ScreenMode &&
                tpD.m_nTotalColums == mpD.m_nTotalColums &&
                tpD.m_nTotalRows == mpD.m_nTotalRows &&
                tpD.m_lstTileRect.Count == mpD.m_lstTileRect.Count)
            {
                // The same tiles in a different order compare unequal, and the loop stops at the
                // first tile that differs. Two empty lists leave bResult true.
                for(int i=0; i< tpD.m_lstTileRect.Count; i++)
                {
                    if (tpD.m_lstTileRect[i].m_nX == mpD.m_lstTileRect[i].m_nX  &&
                        tpD.m_lstTileRect[i].m_nY == mpD.m_lstTileRect[i].m_nY  &&
                        tpD.m_lstTileRect[i].m_nColumnSpan == mpD.m_lstTileRect[i].m_nColumnSpan &&
                        tpD.m_lstTileRect[i].m_nRowSpan == mpD.m_lstTileRect[i].m_nRowSpan
                        )
                    {
                        bResult = true;
                    }
                    else
                    {
                        bResult = false;
                        break;
                    }

                }
            }
            else
            {
                bResult = false;
            }
            return bResult;
        }
        /// <summary>
        /// Maps a name produced by nameof on one of the listed properties back to a new pattern.
        /// Any other string falls to Base4x4, including null, the empty string, and names of
        /// patterns not listed here, such as SQURE_3X2, whose Name is empty.
        /// </summary>
        public static TilePatternData GetTilePatternData(string tilePatternName)
        {
            switch (tilePatternName)
            {
                case nameof(Base1x1):
                    return Base1x1;
                case nameof(Base2x2):
                    return Base2x2;
                case nameof(Base3x3):
                    return Base3x3;
                case nameof(Base4x4):
                    return Base4x4;
                case nameof(Base5x5):
                    return Base5x5;
                case nameof(Base6x6):
                    return Base6x6;
                case nameof(Base7x7):
                    return Base7x7;
                case nameof(Base8x8):
                    return Base8x8;
                case nameof(Base1_5):
                    return Base1_5;
                case nameof(Base1_7):
                    return Base1_7;
                case nameof(Base2_8):
                    return Base2_8;
                case nameof(Base1_16):
                    return Base1_16;
                case nameof(MapPatternFree):
                    return MapPatternFree;
                case nameof(MapPattern1_4):
                    return MapPattern1_4;
                case nameof(MapPattern1_7):
                    return MapPattern1_7;
                case nameof(MapPattern1_5):
                    return MapPattern1_5;
                case nameof(MapPattern1_12):
                    return MapPattern1_12;
                case nameof(MapPattern1_3):
                    return MapPattern1_3;
                case nameof(MapPattern1_16):
                    return MapPattern1_16;
                case nameof(MapPattern1_20):
                    return MapPattern1_20;
                case nameof(MapPattern1_9):
                    return MapPattern1_9;
                case nameof(MapPattern1_11):
                    return MapPattern1_11;
                // Unmatched names get a 4x4 grid rather than null, so this method never returns
                // null.
                default:
                    return Base4x4;


            }
        }

        // tile 1X1 
        public static TilePatternData Base1x1
        {
            // Each read builds a new object, so a caller may change the returned pattern without
            // affecting later reads.
            get
            {
                return MakeTilePatternData(1, 1, nameof(Base1x1));
            }
        }
        // tile 2X2 
        public static TilePatternData Base2x2
        {
            get
            {
                return MakeTilePatternData(2, 2, nameof(Base2x2));
            }
        }

        // tile 3X3 
        public static TilePatternData Base3x3
        {
           get
            {
                return MakeTilePatternData(3, 3, nameof(Base3x3));
            }
        }

        // tile 4X4 
        public static TilePatternData Base4x4
        {
            get
            {
                return MakeTilePatternData(4, 4, nameof(Base4x4));
            }
        }

        // tile 5X5 
        public static TilePatternData Base5x5
        {
            get
            {
                return MakeTilePatternData(5, 5, nameof(Base5x5));
            }
        }
        // tile 6X6 
        public static TilePatternData Base6x6
        {
            get
            {
                return MakeTilePatternData(6, 6, nameof(Base6x6));
            }
        }
        // tile 7X7 
        public static TilePatternData Base7x7
        {
            get
            {
                return MakeTilePatternData(7,7, nameof(Base7x7));
            }
        }
        // tile 8X8 
        public static TilePatternData Base8x8
        {
            get
            {
                return MakeTilePatternData(8, 8, nameof(Base8x8));
            }
        }

        // hybrid 1 + 5
        public static TilePatternData Base1_5
        {
            // A 3x3 grid with a 2x2 tile at the top-left, added first, followed by the five cells
            // it leaves: (2,0), (2,1), (0,2), (1,2) and (2,2) as (x,y), six tiles in all.
            get
            {
                int columCount = 3;
                int rowCount = 3 ;
                TilePatternData tPD = new TilePatternData();
                tPD.m_nTotalRows = rowCount;
                tPD.m_nTotalColums = columCount;
                tPD.ScreenMode = SCREEN_MODE.CAMERA;
                tPD.Name = nameof(Base1_5);

                TileRect tile = new TileRect();
                tile.m_nY = 0;
                tile.m_nX = 0;
                tile.m_nRowSpan = 2;
                tile.m_nColumnSpan = 2;
                // The last column and row the large tile covers, inclusive: 0 + 2 - 1 = 1 for
                // both.
                int endPointX = tile.m_nX + tile.m_nColumnSpan - 1;
                int endPointY = tile.m_nY + tile.m_nRowSpan - 1;

                tPD.m_lstTileRect.Add(tile);
                for (int i = 0; i < rowCount; i++)
                    for (int j = 0; j < columCount; j++)
                    {
                        // A cell gets its own tile only when it lies outside the large tile's
                        // rectangle on at least one axis.
                        if (i < tile.m_nY || i > endPointY || j < tile.m_nX || j > endPointX)
                        {
                            TileRect t2 = new TileRect();
                            t2.m_nY = i;
                            t2.m_nX = j;
                            t2.m_nRowSpan = 1;
                            t2.m_nColumnSpan = 1;
                            tPD.m_lstTileRect.Add(t2);
                        }
                    }
                return tPD;
            }
        }
        //Hybrid 1 +7
        public static TilePatternData Base1_7
        {
            // The same construction on a 4x4 grid with a 3x3 tile. It leaves column 3 of rows 0 to
            // 2 and all of row 3, so there are 1 + 7 = 8 tiles.
            get
            {
                int columCount = 4;
                int rowCount = 4;
                TilePatternData tPD = new TilePatternData();
                tPD.m_nTotalRows = rowCount;
                tPD.m_nTotalColums = columCount;
                tPD.ScreenMode = SCREEN_MODE.CAMERA;
                tPD.Name = nameof(Base1_7);

                TileRect tile = new TileRect();
                tile.m_nY = 0;
                tile.m_nX = 0;
                tile.m_nRowSpan = 3;
                tile.m_nColumnSpan = 3;
                int endPointX = tile.m_nX + tile.m_nColumnSpan - 1;
                int endPointY = tile.m_nY + tile.m_nRowSpan - 1;

                tPD.m_lstTileRect.Add(tile);
                for (int i = 0; i < rowCount; i++)
                    for (int j = 0; j < columCount; j++)
                    {
                        if (i < tile.m_nY || i > endPointY || j < tile.m_nX || j > endPointX)
                        {
                            TileRect t2 = new TileRect();
                            t2.m_nY = i;
                            t2.m_nX = j;
                            t2.m_nRowSpan = 1;
                            t2.m_nColumnSpan = 1;
                            tPD.m_lstTileRect.Add(t2);
                        }
                    }
                return tPD;
            }
        }

        // hybrid 2 + 8
        public static TilePatternData Base2_8
        {
            // Two 2x2 tiles side by side fill rows 0 and 1.
            get
            {
                int columCount = 4;
                int rowCount = 4;
                TilePatternData tPD = new TilePatternData();
                tPD.m_nTotalRows = rowCount;
                tPD.m_nTotalColums = columCount;
                tPD.ScreenMode = SCREEN_MODE.CAMERA;
                tPD.Name = nameof(Base2_8);

                TileRect tile = new TileRect();
                tile.m_nY = 0;
                tile.m_nX = 0;
                tile.m_nRowSpan = 2;
                tile.m_nColumnSpan = 2;
                tPD.m_lstTileRect.Add(tile);

                tile = new TileRect();
                tile.m_nY = 0;
                tile.m_nX = 2;
                tile.m_nRowSpan = 2;
                tile.m_nColumnSpan = 2;
                tPD.m_lstTileRect.Add(tile);

                // Starts at row 2 because the two large tiles already cover rows 0 and 1; this
                // adds all eight cells of rows 2 and 3, for 2 + 8 = 10 tiles.
                for (int i = 2; i < rowCount; i++)
                    for (int j = 0; j < columCount; j++)
                    {
                        TileRect t2 = new TileRect();
                        t2.m_nY = i;
                        t2.m_nX = j;
                        t2.m_nRowSpan = 1;
                        t2.m_nColumnSpan = 1;
                        tPD.m_lstTileRect.Add(t2);
                    }
                return tPD;
            }
        }
        // hybrid 1 + 16
        public static TilePatternData Base1_16
        {
            // A 5x5 grid with a 3x3 tile at (1,1), covering columns and rows 1 to 3 and leaving 16
            // border cells.
            get
            {
                int columCount = 5;
                int rowCount = 5;
                TilePatternData tPD = new TilePatternData();
                tPD.m_nTotalRows = rowCount;
                tPD.m_nTotalColums = columCount;
                tPD.ScreenMode = SCREEN_MODE.CAMERA;
                tPD.Name = nameof(Base1_16);

                TileRect tile = new TileRect();
                tile.m_nY = 1;
                tile.m_nX = 1;
                tile.m_nRowSpan = 3;
                tile.m_nColumnSpan = 3;
                int endPointX = tile.m_nX + tile.m_nColumnSpan - 1;
                int endPointY = tile.m_nY + tile.m_nRowSpan - 1;
                for (int i = 0; i < rowCount; i++)
                    for (int j = 0; j < columCount; j++)
                    {
                        // Unlike the other hybrids, the large tile is added when the scan reaches
                        // its top-left cell, so it lands at index 6, after the five cells of row 0
                        // and cell (0,1).
                        if (tile.m_nY == i && tile.m_nX == j)
                        {
                            tPD.m_lstTileRect.Add(tile);
                        }


                        // This check is separate from the insertion above; the top-left cell lies
                        // inside the rectangle, so it never also gets a 1x1 tile.
                        if (i < tile.m_nY || i > endPointY || j < tile.m_nX || j > endPointX)
                        {
                            TileRect t2 = new TileRect();
                            t2.m_nY = i;
                            t2.m_nX = j;
                            t2.m_nRowSpan = 1;
                            t2.m_nColumnSpan = 1;
                            tPD.m_lstTileRect.Add(t2);
                        }
                    }
                return tPD;
            }
        }

        /// <summary>
        /// Uses MakeTilePatternData's columns-first order: 3 columns by 2 rows, six tiles, with an
        /// empty Name and CAMERA mode.
        /// </summary>
        public static TilePatternData SQURE_3X2
        {
            get
            {
                return MakeTilePatternData(3, 2);
            }
        }
        /// <summary>
        /// 4 columns by 3 rows: twelve tiles.
        /// </summary>
        public static TilePatternData SQURE_4X3
        {
            get
            {
                return MakeTilePatternData(4, 3);
            }
        }
        /// <summary>
        /// 5 columns by 4 rows: twenty tiles.
        /// </summary>
        public static TilePatternData SQURE_5X4
        {
            get
            {
                return MakeTilePatternData(5, 4);
            }
        }

        /// <summary>
        /// 6 columns by 5 rows: thirty tiles.
        /// </summary>
        public static TilePatternData SQURE_6X5
        {
            get
            {
                return MakeTilePatternData(6, 5);
            }
        }

        /// <summary>
        /// MakeTilePaternData takes rows, columns, x, y, row span and column span: here a 3x3 grid
        /// with a 2x2 tile at the origin plus five single tiles, six in all.
        /// </summary>
        public static TilePatternData CUSTOM_T6
        {
            get
            {
                return MakeTilePaternData(3, 3, 0, 0, 2, 2);
            }
        }

        /// <summary>
        /// A 4x4 grid with a 3x3 tile at the origin and 16 - 9 = 7 single tiles, eight in all.
        /// </summary>
        public static TilePatternData CUSTOM_T8
        {
            get
            {
                return MakeTilePaternData(4, 4, 0, 0, 3, 3);
            }
        }

        /// <summary>
        /// A 5x5 grid with a 4x4 tile at the origin and 25 - 16 = 9 single tiles, ten in all.
        /// </summary>
        public static TilePatternData CUSTOM_T10
        {
            get
            {
                return MakeTilePaternData(5, 5, 0, 0, 4, 4);
            }
        }

        /// <summary>
        /// Built by hand because it has two large tiles: two 2x2 tiles side by side across rows 0
        /// and 1, then every cell of rows 2 and 3, ten tiles in all. ScreenMode and Name are not
        /// assigned here.
        /// </summary>
        public static TilePatternData CUSTOM_T10_2
        {
            get
            {
                TilePatternData tilePatternData = new TilePatternData();
                tilePatternData.m_nTotalRows = 4;
                tilePatternData.m_nTotalColums = 4;

               
                TileRect tileRect1 = new TilePatternData.TileRect();
                tileRect1.m_nX = 0;
                tileRect1.m_nY = 0;
                tileRect1.m_nRowSpan = 2;
                tileRect1.m_nColumnSpan = 2;
                tilePatternData.m_lstTileRect.Add(tileRect1);

                TileRect tileRect2 = new TilePatternData.TileRect();
                tileRect2.m_nX = 2;
                tileRect2.m_nY = 0;
                tileRect2.m_nRowSpan = 2;
                tileRect2.m_nColumnSpan = 2;
                tilePatternData.m_lstTileRect.Add(tileRect2);

              

                // xmax takes the right edge of the second tile (2 + 2 - 1 = 3) and ymax the bottom
                // edge of the first (0 + 2 - 1 = 1), treating both as one block 4 columns wide and
                // 2 rows high.
                int xmax = tileRect2.m_nX + tileRect2.m_nColumnSpan - 1;
                int ymax = tileRect1.m_nY + tileRect1.m_nRowSpan - 1;

                for (int i = 0; i < 4; i++)
                    for (int j = 0; j < 4; j++)
                    {
                        // Since i and j never go below 0 and j never passes xmax, only i > ymax
                        // can hold, so this keeps exactly the cells of rows 2 and 3.
                        if (i < 0 || i > ymax || j < 0 || j > xmax)
                        {
                            TileRect allTileRect = new TilePatternData.TileRect();
                            allTileRect.m_nY = i;
                            allTileRect.m_nX = j;
                            allTileRect.m_nRowSpan = 1;
                            allTileRect.m_nColumnSpan = 1;
                            tilePatternData.m_lstTileRect.Add(allTileRect);
                        }
                    }
                return tilePatternData;
            }
        }
        

        /// <summary>
        /// A 4x4 grid with a 2x2 tile at (2,2), the bottom-right quarter, plus the twelve cells
        /// outside it.
        /// </summary>
        public static TilePatternData CUSTOM_T11
        {
            get
            {
                return MakeTilePaternData(4, 4, 2, 2, 2, 2);
            }
        }

        /// <summary>
        /// A 6x6 grid with a 5x5 tile at the origin: 1 + 11 = 12 tiles.
        /// </summary>
        public static TilePatternData CUSTOM_T12
        {
            get
            {
                return MakeTilePaternData(6, 6, 0, 0, 5, 5);

            }
        }

        /// <summary>
        /// A 4x4 grid with a 2x2 tile at (1,1): 1 + 12 = 13 tiles.
        /// </summary>
        public static TilePatternData CUSTOM_T13
        {
            get
            {
                
                return MakeTilePaternData(4, 4, 1, 1, 2, 2);
            }
        }

        /// <summary>
        /// A 5x5 grid with a 3x3 tile at (1,1): 1 + 16 = 17 tiles.
        /// </summary>
        public static TilePatternData CUSTOM_T17
        {
            get
            {
               
                return MakeTilePaternData(5, 5, 1, 1, 3, 3);
            }
        }
        /// <summary>
        /// A 6x6 grid with a 4x4 tile at (1,1): 1 + 20 = 21 tiles.
        /// </summary>
        public static TilePatternData CUSTOM_T21
        {
            get
            {
                return MakeTilePaternData(6, 6, 1, 1, 4, 4);
            }
        }
        
        /// <summary>
        /// Built from the same arguments as CUSTOM_T11, CUSTOM_T6_M and CUSTOM_T7_M, so all four
        /// compare equal under Equals.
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

        /// <summary>
        /// Places one large tile at column x and row y, spanning rowSpan rows and columnSpan
        /// columns, and stores it first. It then adds a 1x1 tile for each uncovered cell in row
        /// order. The arguments are rows first, unlike MakeTilePatternData. A large tile that
        /// reaches past the grid is not clipped; only cells inside the grid are tested.
        /// </summary>
        public static TilePatternData MakeTilePaternData(int totalRows, int totalColumns, int x, int y, int rowSpan, int columnSpan)
        {
            TilePatternData tilePatternData = new TilePatternData();
            tilePatternData.m_nTotalRows = totalRows;
            tilePatternData.m_nTotalColums = totalColumns;

            TileRect tileRect = new TilePatternData.TileRect();
            tileRect.m_nX = x;
            tileRect.m_nY = y;
            tileRect.m_nRowSpan = rowSpan;
            tileRect.m_nColumnSpan = columnSpan;
            tilePatternData.m_lstTileRect.Add(tileRect);

            // Inclusive right and bottom edges: x = 1 with columnSpan = 3 gives xmax = 3.
            int xmax = x + columnSpan - 1;
            int ymax = y + rowSpan - 1;

            for (int i = 0; i < totalRows; i++)
                for (int j = 0; j < totalColumns; j++)
                {
                    // A cell is outside the large tile if it lies before or after it on either
                    // axis. With a span of 0 the edge becomes x - 1, so every cell passes this
                    // test.
                    if (i < y || i > ymax || j < x || j > xmax)
                    {
                        TileRect allTileRect = new TilePatternData.TileRect();
                        allTileRect.m_nY = i;
                        allTileRect.m_nX = j;
                        allTileRect.m_nRowSpan = 1;
                        allTileRect.m_nColumnSpan = 1;
                        tilePatternData.m_lstTileRect.Add(allTileRect);
                    }
                }
            return tilePatternData;
        }

        /// <summary>
        /// Builds the same layout as MakeTilePaternData, but marks the pattern MAP and sets its
        /// Name. Map patterns therefore round-trip through GetTilePatternData and never equal
        /// camera patterns of the same shape.
        /// </summary>
        public static TilePatternData MakeMapTilePaternData(int totalRows, int totalColumns, int x, int y, int rowSpan, int columnSpan, string tilePatternName = "")
        {
            TilePatternData tilePatternData = new TilePatternData();
            tilePatternData.m_nTotalRows = totalRows;
            tilePatternData.m_nTotalColums = totalColumns;
            tilePatternData.ScreenMode = SCREEN_MODE.MAP;
            tilePatternData.Name = tilePatternName;

            TileRect tileRect = new TilePatternData.TileRect();
            tileRect.m_nX = x;
            tileRect.m_nY = y;
            tileRect.m_nRowSpan = rowSpan;
            tileRect.m_nColumnSpan = columnSpan;
            tilePatternData.m_lstTileRect.Add(tileRect);

            int xmax = x + columnSpan - 1;
            int ymax = y + rowSpan - 1;

            for (int i = 0; i < totalRows; i++)
                for (int j = 0; j < totalColumns; j++)
                {
                    if (i < y || i > ymax || j < x || j > xmax)
                    {
                        TileRect allTileRect = new TilePatternData.TileRect();
                        allTileRect.m_nY = i;
                        allTileRect.m_nX = j;
                        allTileRect.m_nRowSpan = 1;
                        allTileRect.m_nColumnSpan = 1;
                        tilePatternData.m_lstTileRect.Add(allTileRect);
                    }
                }
            return tilePatternData;
        }
        
        /// <summary>
        /// Starts from sixteen 1x1 tiles, switches the mode to MAP_FREESTYLE and sets the Name.
        /// </summary>
        public static TilePatternData MapPatternFree
        {
            get
            {
                TilePatternData tilePatternData = MakeTilePatternData(4, 4);
                tilePatternData.ScreenMode = SCREEN_MODE.MAP_FREESTYLE;
                tilePatternData.Name = nameof(MapPatternFree);

                TileRect tileRect = new TilePatternData.TileRect();
                tileRect.m_nX = 0;
                tileRect.m_nY = 0;
                tileRect.m_nColumnSpan = 4;
                tileRect.m_nRowSpan = 4;

                // Insert rather than Add puts the full-grid tile first, ahead of the sixteen
                // cells, giving 17 entries; this matches the large-tile-first order of the other
                // map patterns.
                tilePatternData.m_lstTileRect.Insert(0, tileRect);

                return tilePatternData;
            }
        }

        /// <summary>
        /// 4X4 Tile 1M + 4CAM
        /// </summary>
        public static TilePatternData MapPattern1_4
        {
            get
            {
                // Row span 4 and column span 3: the map covers columns 0 to 2 of every row and
                // leaves column 3 as four single tiles.
                return MakeMapTilePaternData(4, 4, 0, 0, 4, 3, nameof(MapPattern1_4));
            }
        }

        /// <summary>
        /// 4X4 Tile 1M + 7CAM
        /// </summary>
        public static TilePatternData MapPattern1_7
        {
            get
            {
                // A 3x3 map at the origin, leaving 16 - 9 = 7 single tiles.
                return MakeMapTilePaternData(4, 4, 0, 0, 3, 3, nameof(MapPattern1_7));
            }
        }

        /// <summary>
        /// 3X3 Tile 1M + 5CAM
        /// </summary>
        public static TilePatternData MapPattern1_5
        {
            get
            {
                // A 2x2 map at the origin of a 3x3 grid, leaving 9 - 4 = 5 single tiles.
                return MakeMapTilePaternData(3, 3, 0, 0, 2, 2, nameof(MapPattern1_5));
            }
        }

        /// <summary>
        /// 4X4 Tile 1M + 12CAM
        /// </summary>
        public static TilePatternData MapPattern1_12
        {
            get
            {
                // A 2x2 map at (1,1) in the middle of the grid, surrounded by 12 single tiles.
                return MakeMapTilePaternData(4, 4, 1, 1, 2, 2, nameof(MapPattern1_12));
            }
        }

        /// <summary>
        /// 2X2 Tile 1M + 3CAM
        /// </summary>
        public static TilePatternData MapPattern1_3
        {
            get
            {
                // The map tile is a single cell at the origin, and the other three cells each get
                // a tile.
                return MakeMapTilePaternData(2, 2, 0, 0, 1, 1, nameof(MapPattern1_3));
            }
        }

        /// <summary>
        /// 5X5 Tile 1M + 16CAM
        /// </summary>
        public static TilePatternData MapPattern1_16
        {
            get
            {
                // A 3x3 map at (1,1), leaving the 16 border cells.
                return MakeMapTilePaternData(5, 5, 1, 1, 3, 3, nameof(MapPattern1_16));
            }
        }

        /// <summary>
        /// 6X6 Tile 1M + 20CAM
        /// </summary>
        public static TilePatternData MapPattern1_20
        {
            get
            {
                // A 4x4 map at (1,1), leaving 36 - 16 = 20 cells.
                return MakeMapTilePaternData(6, 6, 1, 1, 4, 4, nameof(MapPattern1_20));
            }
        }

        /// <summary>
        /// 5X5 Tile 1M + 9CAM
        /// </summary>
        public static TilePatternData MapPattern1_9
        {
            get
            {
                // A 4x4 map at the origin of a 5x5 grid, leaving the last column and row: 25 - 16
                // = 9 cells.
                return MakeMapTilePaternData(5, 5, 0, 0, 4, 4, nameof(MapPattern1_9));
            }
        }

        /// <summary>
        /// 6X6 Tile 1M + 11CAM
        /// </summary>
        public static TilePatternData MapPattern1_11
        {
            get
            {
                // A 5x5 map at the origin of a 6x6 grid, leaving 36 - 25 = 11 single tiles.
                return MakeMapTilePaternData(6, 6, 0, 0, 5, 5, nameof(MapPattern1_11));
            }
        }
    }
}
