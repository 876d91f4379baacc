using System;
using System.Collections.Generic;
using Newtonsoft.Json;

using RENSATO.SSM.Libraries.DataStructure.Json;

using mediaserver.weldelor.objects;


namespace RENSATO.SSM.Libraries.DataStructure.Control
{
	/// <summary>
	/// Class to send command about face recognition search
	/// </summary>
	[Serializable]
	public class SearchFaceRecognition : BaseObject
	{
		/// <summary>
		/// Image type
		/// </summary>
		public enum IMAGE_TYPE : int
		{
			/// <summary>
			/// The members are numbered from 1, so a default-initialised IMAGE_TYPE field holds 0,
			/// which matches neither FILE nor LIBRARY.
			/// </summary>
			FILE = 1,
			LIBRARY = 2
		}

		#region SearchFaceRecognition class
		/// <summary>
		/// Search start time
		/// </summary>
		[MessageDistributor(MessageType.Command)]
		public SYSTEM_TIME StartTime;

		/// <summary>
		/// Search end time
		/// </summary>
		[MessageDistributor(MessageType.Command)]
		public SYSTEM_TIME EndTime;

		/// <summary>
		/// List of search image
		/// </summary>
		[MessageDistributor(MessageType.Command)]
		public List<SearchImage> SearchImageList = new List<SearchImage>();

		/// <summary>
		/// List of Camera Uuid
		/// </summary>
		[MessageDistributor(MessageType.Command)]
		public List<Guid> UuidList = new List<Guid>();

		/// <summary>
		/// Search result list
		/// </summary>
		[MessageDistributor(MessageType.Command)]
		public List<SearchResult> SearchResultList = new List<SearchResult>();

		/// <summary>
		/// TrackID of tracking search
		/// </summary>
		[MessageDistributor(MessageType.Command)]
		public int TrackID;

		/// <summary>
		/// Similarity
		/// </summary>
		[MessageDistributor(MessageType.Command)]
		public int Similarity;
		#endregion

		/// <summary>
		/// Class Constructor
		/// </summary>
		public SearchFaceRecognition() : base(ObjectType.COMMAND)
		{
		}

		#region SearchConditions class
		/// <summary>
		/// This is one image used as search input. Type decides where the image is looked up, and
		/// GroupId and ImageId identify it there.
		/// </summary>
		[Serializable]
		public class SearchImage
		{
			/// <summary>
			/// A newly created SearchImage has Type equal to 0, which is not a named IMAGE_TYPE
			/// value until it is set.
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public IMAGE_TYPE Type;

			[MessageDistributor(MessageType.Command)]
			public int GroupId;

			[MessageDistributor(MessageType.Command)]
			public int ImageId;
		}
		#endregion

		#region SearchResult class
		/// <summary>
		/// Bounding box of a search result
		/// </summary>
		public class BoundingBox
		{
			/// <summary>
			/// Left, Top, Right and Bottom are the edges of the box. The code puts no range or unit
			/// on them.
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public float Left;

			[MessageDistributor(MessageType.Command)]
			public float Top;

			[MessageDistributor(MessageType.Command)]
			public float Right;

			[MessageDistributor(MessageType.Command)]
			public float Bottom;
		}

		/// <summary>
		/// View image of a search result
		/// </summary>
		public class ViewImage
		{
			/// <summary>
			/// This is an image matched against a result. GroupName and ImageName are names rather
			/// than the ids used in SearchImage, and ImageId is carried alongside them.
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public IMAGE_TYPE Type;

			[MessageDistributor(MessageType.Command)]
			public string GroupName;

			[MessageDistributor(MessageType.Command)]
			public string ImageName;

			[MessageDistributor(MessageType.Command)]
			public string ImageURL;

			/// <summary>
			/// Similarity here is the score for this one matched image, separate from the
			/// Similarity value on the request.
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public int Similarity;

			[MessageDistributor(MessageType.Command)]
			public int ImageId;
		}

		/// <summary>
		/// Search result (database table column)
		/// </summary>
		[Serializable]
		public class SearchResult
		{
			/// <summary>
			/// Camera Uuid
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public System.Guid Uuid;

			/// <summary>
			/// Record played time (UTC)
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public System.Int64 Utc;

			/// <summary>
			/// Index
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public int Index;

			/// <summary>
			/// Image width
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public uint Width;

			/// <summary>
			/// Image height
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public uint Height;

			/// <summary>
			/// Image URL
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public string ImageURL = "";

			/// <summary>
			/// Bounding box list
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public List<BoundingBox> BoundingBoxList = new List<BoundingBox>();

			/// <summary>
			/// View image list
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public List<ViewImage> ViewImageList = new List<ViewImage>();
		}
		#endregion
	}
}
