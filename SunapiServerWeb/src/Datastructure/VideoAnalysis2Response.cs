/*
 * Models per-channel video analytics configuration with no text rendering of its own. Each
 * VideoAnalysisData channel holds a detection type, a sensitivity level, object-size limits per
 * detection type and a list of ROIs. Each ROI in turn holds its coordinates, its detection lines
 * and its defined areas, and the lines and areas carry their own coordinates and object type
 * filters. Every nested list starts empty, so callers can add to it directly.
 */
using System;
using System.Collections.Generic;

namespace SunapiServerWeb.Datastructure
{
    public class VideoAnalysis2Response : ISunapiResponse
    {
        public class VideoAnalysisData
        {
            public int Channel;
            public String DetectionType;
            public int SensitivityLevel;
            /// <summary>
            /// Holds one entry per detection type, built through the ObjectSizeByDetectionType
            /// constructor.
            /// </summary>
            public List<ObjectSizeByDetectionType> ObjectSizeByDetectionTypes = new List<ObjectSizeByDetectionType>();
            public List<ROIData> ROIs = new List<ROIData>();
        }

        public class ObjectSizeByDetectionType
        {
            /// <summary>
            /// Collapses each width and height pair into one "W,H" string, so 10 and 20 give
            /// "10,20"; the four size limits are therefore stored as text rather than numbers.
            /// </summary>
            public ObjectSizeByDetectionType(
                String detectionType,
                int minimumObjectSizeW,
                int minimumObjectSizeH,
                int maximumObjectSizeW,
                int maximumObjectSizeH,
                int minimumObjectSizeInPixelsW,
                int minimumObjectSizeInPixelsH,
                int maximumObjectSizeInPixelsW,
                int maximumObjectSizeInPixelsH,
                bool enableMetadataInExcludeArea)
            {
                this.DetectionType = detectionType;
                this.MinimumObjectSize = String.Format("{0},{1}", minimumObjectSizeW, minimumObjectSizeH);
                this.MaximumObjectSize = String.Format("{0},{1}", maximumObjectSizeW, maximumObjectSizeH);
                this.MinimumObjectSizeInPixels = String.Format("{0},{1}", minimumObjectSizeInPixelsW, minimumObjectSizeInPixelsH);
                this.MaximumObjectSizeInPixels = String.Format("{0},{1}", maximumObjectSizeInPixelsW, maximumObjectSizeInPixelsH);
                this.EnableMetadataInExcludeArea = enableMetadataInExcludeArea;
            }

            public String DetectionType;
            public String MinimumObjectSize;
            public String MaximumObjectSize;
            public String MinimumObjectSizeInPixels;
            public String MaximumObjectSizeInPixels;
            public Boolean EnableMetadataInExcludeArea;
        }

        public class ROIData
        {
            public int ROI;
            public String Mode;
            public int SensitivityLevel;
            public int ThresholdLevel;
            public int HandoverIndex;
            public int Duration;

            public List<CoordinateData> Coordinates = new List<CoordinateData>();
            public List<LineData> Lines = new List<LineData>();
            public List<DefinedAreaData> DefinedAreas = new List<DefinedAreaData>();
        }

        public class CoordinateData
        {
            public int x;
            public int y;
        }

        public class LineData
        {
            public int Line;
            public String Mode;
            public int HandoverIndex;
            public String RuleName;

            public List<CoordinateData> Coordinates = new List<CoordinateData>();
            public List<String> ObjectTypeFilter = new List<string>();
        }

        public class DefinedAreaData
        {
            public int DefinedArea;
            public String Type;
            public int AppearanceDuration;
            public int LoiteringDuration;
            public int HandoverIndex;
            public int IntrusionDuration;
            public String RuleName;

            /// <summary>
            /// Mode is a list here, so a defined area can carry several mode strings, unlike
            /// ROIData and LineData, which each hold a single Mode.
            /// </summary>
            public List<String> Mode = new List<String>();
            public List<CoordinateData> Coordinates = new List<CoordinateData>();
            public List<String> ObjectTypeFilter = new List<String>();
        }

        public List<VideoAnalysisData> VideoAnalysis = new List<VideoAnalysisData>();
    }
}
