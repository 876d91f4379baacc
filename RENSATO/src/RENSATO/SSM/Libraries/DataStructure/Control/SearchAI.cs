using System;
using System.Collections.Generic;
using Newtonsoft.Json;

using RENSATO.SSM.Libraries.DataStructure.Json;

using mediaserver.weldelor.objects;


namespace RENSATO.SSM.Libraries.DataStructure.Control
{
	/// <summary>
	/// Class to send command about AI search control
	/// </summary>
	[Serializable]
	public class SearchAI : BaseObject
	{
		#region SearchAI class
		/// <summary>
		/// List of Camera Id
		/// </summary>
		[MessageDistributor(MessageType.Command)]
		public List<Guid> CameraUuidList = new List<Guid>();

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
		/// Search with human
		/// </summary>
		[MessageDistributor(MessageType.Command)]
		public bool IsHuman;

		/// <summary>
		/// Search with face
		/// </summary>
		[MessageDistributor(MessageType.Command)]
		public bool IsFace;

		/// <summary>
		/// Search with vehicle
		/// </summary>
		[MessageDistributor(MessageType.Command)]
		public bool IsVehicle;

		/// <summary>
		/// Search with license plate
		/// </summary>
		[MessageDistributor(MessageType.Command)]
		public bool IsLicensePlate;

		/// <summary>
		/// Search with vehicle
		/// </summary>
		[MessageDistributor(MessageType.Command)]
		public bool IsFensafenRoadAIVehicle;

		/// <summary>
		/// Human detailed search condition
		/// </summary>
		[MessageDistributor(MessageType.Command)]
		public MetadataObjectHuman Human = new MetadataObjectHuman();

		/// <summary>
		/// Face detailed search condition
		/// </summary>
		[MessageDistributor(MessageType.Command)]
		public MetadataObjectFace Face = new MetadataObjectFace();

		/// <summary>
		/// Vehicle detailed search condition
		/// </summary>
		[MessageDistributor(MessageType.Command)]
		public MetadataObjectVehicle Vehicle = new MetadataObjectVehicle();

		/// <summary>
		/// License Plate detailed search condition
		/// </summary>
		[MessageDistributor(MessageType.Command)]
		public MetadataObjectLicensePlate LicensePlate = new MetadataObjectLicensePlate();

		/// <summary>
		/// WRVehicle detailed search condition
		/// </summary>
		[MessageDistributor(MessageType.Command)]
		public MetadataObjectFensafenRoadAIVehicle FensafenRoadAIVehicle = new MetadataObjectFensafenRoadAIVehicle();

		/// <summary>
		/// Search result list
		/// </summary>
		[MessageDistributor(MessageType.Command)]
		public List<AISearchReport> AISearchReportList = new List<AISearchReport>();

		/// <summary>
		/// TrackID of tracking search
		/// </summary>
		[MessageDistributor(MessageType.Command)]
		public int TrackID;

		/// <summary>
		/// Result first time
		/// </summary>
		[MessageDistributor(MessageType.Command)]
		public Int64 ResultFromDate;

		/// <summary>
		/// Result last time
		/// </summary>
		[MessageDistributor(MessageType.Command)]
		public Int64 ResultToDate;
		#endregion

		/// <summary>
		/// Class Constructor
		/// </summary>
		public SearchAI() : base(ObjectType.COMMAND)
		{
		}

		/// <summary>
		/// Copy data
		/// </summary>
		public SearchAI Copy()
		{
			// MemberwiseClone is a shallow copy, so the copy shares CameraUuidList,
			// AISearchReportList and the Human, Face, Vehicle, LicensePlate and
			// FensafenRoadAIVehicle objects with this instance. A change to a list or a condition
			// through either object is seen by both; only the value fields such as IsHuman,
			// TrackID and the result dates are independent.
			return (SearchAI)MemberwiseClone();
		}

		/// <summary>
		/// Write data by json format to use WebService
		/// </summary>
		public override void WriteJsonData(ref JsonWriter writer)
		{
			// The base class writes its own properties first, into the object the caller has
			// already opened. This method writes only property name and value pairs and never
			// opens or closes its own enclosing object.
			base.WriteJsonData(ref writer);

			// TypeName is written again after the base properties, so a reader that maps by name
			// needs to cope with what the base writes.
			writer.WritePropertyName("TypeName"); writer.WriteValue(this.TypeName);

			// Every list is written as an array even when empty, so a client always receives the
			// key with at least [] and never a missing property.
			writer.WritePropertyName("CameraUuidList");
			writer.WriteStartArray();
			// Each camera id goes out through the writer's Guid overload, in list order;
			// duplicates are written as they stand.
			foreach(Guid _cameraId in this.CameraUuidList)
			{
				writer.WriteValue(_cameraId);
			}
			writer.WriteEndArray();

			// The nested writer only emits property pairs, so the start and end calls around it
			// here are what make StartTime a JSON object. Removing either pair leaves the writer
			// in an invalid state.
			writer.WritePropertyName("StartTime");
			writer.WriteStartObject();
			this.StartTime.WriteJsonData(ref writer);
			writer.WriteEndObject();

			writer.WritePropertyName("EndTime");
			writer.WriteStartObject();
			this.EndTime.WriteJsonData(ref writer);
			writer.WriteEndObject();

			// All five category flags are always written, whether or not the matching condition
			// object carries any values.
			writer.WritePropertyName("IsHuman"); writer.WriteValue(this.IsHuman);
			writer.WritePropertyName("IsFace"); writer.WriteValue(this.IsFace);
			writer.WritePropertyName("IsVehicle"); writer.WriteValue(this.IsVehicle);
			writer.WritePropertyName("IsLicensePlate"); writer.WriteValue(this.IsLicensePlate);
			writer.WritePropertyName("IsFensafenRoadAIVehicle"); writer.WriteValue(this.IsFensafenRoadAIVehicle);

			// Every condition object is written even when its flag is false. The flag, not the
			// presence of the object, tells the reader whether that category was asked for.
			writer.WritePropertyName("Human");
			writer.WriteStartObject();
			this.Human.WriteJsonData(ref writer);
			writer.WriteEndObject();

			writer.WritePropertyName("Face");
			writer.WriteStartObject();
			this.Face.WriteJsonData(ref writer);
			writer.WriteEndObject();

			writer.WritePropertyName("Vehicle");
			writer.WriteStartObject();
			this.Vehicle.WriteJsonData(ref writer);
			writer.WriteEndObject();

			writer.WritePropertyName("LicensePlate");
			writer.WriteStartObject();
			this.LicensePlate.WriteJsonData(ref writer);
			writer.WriteEndObject();

			writer.WritePropertyName("FensafenRoadAIVehicle");
			writer.WriteStartObject();
			this.FensafenRoadAIVehicle.WriteJsonData(ref writer);
			writer.WriteEndObject();

			// Results go out in list order, each in its own object. The report's writer, like the
			// others here, writes only the pairs and relies on the braces opened here.
			writer.WritePropertyName("AISearchReportList");
			writer.WriteStartArray();
			foreach(var _aiSearchReport in this.AISearchReportList)
			{
				// AISearchReport does not derive from MetadataObject and has no base writer, so
				// these braces are its only enclosing object.
				writer.WriteStartObject();
				_aiSearchReport.WriteJsonData(ref writer);
				writer.WriteEndObject();
			}
			writer.WriteEndArray();

			writer.WritePropertyName("TrackID"); writer.WriteValue(this.TrackID);

			// ResultFromDate and ResultToDate are written as plain 64-bit numbers with no
			// conversion, unlike StartTime and EndTime, which are written as objects.
			writer.WritePropertyName("ResultFromDate"); writer.WriteValue(this.ResultFromDate);
			writer.WritePropertyName("ResultToDate"); writer.WriteValue(this.ResultToDate);
		}
		#region MetadataObjectHuman class
		/// <summary>
		/// Human metadata object
		/// </summary>
		[Serializable]
		public class MetadataObjectHuman : MetadataObject
		{
			/// <summary>
			/// Gender
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public List<string> Gender = new List<string>();

			/// <summary>
			/// Upper colors
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public List<string> UpperColors = new List<string>();

			/// <summary>
			/// Upper cloth
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public List<string> UpperCloth = new List<string>();

			/// <summary>
			/// Lower colors
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public List<string> LowerColors = new List<string>();

			/// <summary>
			/// Lower cloth
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public List<string> LowerCloth = new List<string>();

			/// <summary>
			/// Hat
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public List<string> Hat = new List<string>();

			/// <summary>
			/// Bag
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public List<string> Bag = new List<string>();

			/// <summary>
			/// Write data by json format to use WebService
			/// </summary>
			public override void WriteJsonData(ref JsonWriter writer)
			{
				// The base MetadataObject writes its part first, into the object the caller opened
				// around this call.
				base.WriteJsonData(ref writer);

				writer.WritePropertyName("TypeName"); writer.WriteValue(this.TypeName);

				// Each attribute is an array of strings, and all seven are always written in this
				// fixed order. An empty list gives [], and a null entry in a list is written as a
				// JSON null.
				writer.WritePropertyName("Gender");
				writer.WriteStartArray();
				foreach (string str in this.Gender)
				{
					writer.WriteValue(str);
				}
				writer.WriteEndArray();

				writer.WritePropertyName("UpperColors");
				writer.WriteStartArray();
				foreach (string str in this.UpperColors)
				{
					writer.WriteValue(str);
				}
				writer.WriteEndArray();

				writer.WritePropertyName("UpperCloth");
				writer.WriteStartArray();
				foreach (string str in this.UpperCloth)
				{
					writer.WriteValue(str);
				}
				writer.WriteEndArray();

				writer.WritePropertyName("LowerColors");
				writer.WriteStartArray();
				foreach (string str in this.LowerColors)
				{
					writer.WriteValue(str);
				}
				writer.WriteEndArray();

				writer.WritePropertyName("LowerCloth");
				writer.WriteStartArray();
				foreach (string str in this.LowerCloth)
				{
					writer.WriteValue(str);
				}
				writer.WriteEndArray();

				writer.WritePropertyName("Hat");
				writer.WriteStartArray();
				foreach (string str in this.Hat)
				{
					writer.WriteValue(str);
				}
				writer.WriteEndArray();

				writer.WritePropertyName("Bag");
				writer.WriteStartArray();
				foreach (string str in this.Bag)
				{
					writer.WriteValue(str);
				}
				writer.WriteEndArray();
			}
		}
		#endregion

		#region MetadataObjectFace class
		/// <summary>
		/// Face metadata object
		/// </summary>
		[Serializable]
		public class MetadataObjectFace : MetadataObject
		{
			/// <summary>
			/// Gender
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public List<string> Gender = new List<string>();

			/// <summary>
			/// Age
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public List<string> Age = new List<string>();

			/// <summary>
			/// Hat
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public List<string> Hat = new List<string>();

			/// <summary>
			/// Glasses
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public List<string> Glasses = new List<string>();

			/// <summary>
			/// Mask
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public List<string> Mask = new List<string>();

			/// <summary>
			/// Write data by json format to use WebService
			/// </summary>
			public override void WriteJsonData(ref JsonWriter writer)
			{
				// The base writes first. Like the others, this writer relies on the caller to open
				// and close its object.
				base.WriteJsonData(ref writer);

				writer.WritePropertyName("TypeName"); writer.WriteValue(this.TypeName);

				// All five attribute arrays are always present, each written as [] when its list
				// is empty.
				writer.WritePropertyName("Gender");
				writer.WriteStartArray();
				foreach (string str in this.Gender)
				{
					writer.WriteValue(str);
				}
				writer.WriteEndArray();

				writer.WritePropertyName("Age");
				writer.WriteStartArray();
				foreach (string str in this.Age)
				{
					writer.WriteValue(str);
				}
				writer.WriteEndArray();

				writer.WritePropertyName("Hat");
				writer.WriteStartArray();
				foreach (string str in this.Hat)
				{
					writer.WriteValue(str);
				}
				writer.WriteEndArray();

				writer.WritePropertyName("Glasses");
				writer.WriteStartArray();
				foreach (string str in this.Glasses)
				{
					writer.WriteValue(str);
				}
				writer.WriteEndArray();

				writer.WritePropertyName("Mask");
				writer.WriteStartArray();
				foreach (string str in this.Mask)
				{
					writer.WriteValue(str);
				}
				writer.WriteEndArray();
			}
		}
		#endregion

		#region MetadataObjectVehicle class
		/// <summary>
		/// Vehicle metadata object
		/// </summary>
		[Serializable]
		public class MetadataObjectVehicle : MetadataObject
		{
			/// <summary>
			/// Colors
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public List<string> Colors = new List<string>();

			/// <summary>
			/// Vehicle type
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public List<string> Type = new List<string>();

			/// <summary>
			/// Write data by json format to use WebService
			/// </summary>
			public override void WriteJsonData(ref JsonWriter writer)
			{
				// The base writes first. Only the pairs are written here, and the enclosing braces
				// come from the caller.
				base.WriteJsonData(ref writer);

				writer.WritePropertyName("TypeName"); writer.WriteValue(this.TypeName);

				writer.WritePropertyName("Colors");
				writer.WriteStartArray();
				foreach (string str in this.Colors)
				{
					writer.WriteValue(str);
				}
				writer.WriteEndArray();

				writer.WritePropertyName("Type");
				writer.WriteStartArray();
				foreach (string str in this.Type)
				{
					writer.WriteValue(str);
				}
				writer.WriteEndArray();
			}
		}
		#endregion

		#region MetadataObjectLicensePlate class
		/// <summary>
		/// License Plate metadata object
		/// </summary>
		[Serializable]
		public class MetadataObjectLicensePlate : MetadataObject
		{
			/// <summary>
			/// Text is a single string, unlike the list attributes in the other condition types. It
			/// starts as null, and if it is never set the JSON carries "Text": null.
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public string Text;

			/// <summary>
			/// Write data by json format to use WebService
			/// </summary>
			public override void WriteJsonData(ref JsonWriter writer)
			{
				// The base writes first, and the caller supplies the surrounding object.
				base.WriteJsonData(ref writer);

				writer.WritePropertyName("TypeName"); writer.WriteValue(this.TypeName);
				writer.WritePropertyName("Text"); writer.WriteValue(this.Text);
			}
		}
		#endregion

		#region MetadataObjectFensafenRoadAIVehicle class
		/// <summary>
		/// FensafenRoadAI Vehicle metadata object
		/// </summary>
		[Serializable]
		public class MetadataObjectFensafenRoadAIVehicle : MetadataObject
		{
			/// <summary>
			/// Vehicle Country. Should be ISO 3166 English Country Code
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public List<string> Country = new List<string>();

			/// <summary>
			/// Vehicle type
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public List<string> Type = new List<string>();

			/// <summary>
			/// LicensePlate
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public List<string> LicensePlate = new List<string>();

			/// <summary>
			/// Colors
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public List<string> Colors = new List<string>();

			/// <summary>
			/// Vehicle Brand
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public List<string> Brand = new List<string>();

			/// <summary>
			/// Vehicle Model
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public List<string> Model = new List<string>();

			/// <summary>
			/// Write data by json format to use WebService
			/// </summary>
			public override void WriteJsonData(ref JsonWriter writer)
			{
				// The base writes first, and the caller supplies the surrounding object.
				base.WriteJsonData(ref writer);

				writer.WritePropertyName("TypeName"); writer.WriteValue(this.TypeName);

				// All six arrays are always written in this order. Country values are passed
				// through as given, with no check against any code list.
				writer.WritePropertyName("Country");
				writer.WriteStartArray();
				foreach (string str in this.Country)
				{
					writer.WriteValue(str);
				}
				writer.WriteEndArray();

				writer.WritePropertyName("Type");
				writer.WriteStartArray();
				foreach (string str in this.Type)
				{
					writer.WriteValue(str);
				}
				writer.WriteEndArray();

				writer.WritePropertyName("LicensePlate");
				writer.WriteStartArray();
				foreach (string str in this.LicensePlate)
				{
					writer.WriteValue(str);
				}
				writer.WriteEndArray();

				writer.WritePropertyName("Colors");
				writer.WriteStartArray();
				foreach (string str in this.Colors)
				{
					writer.WriteValue(str);
				}
				writer.WriteEndArray();

				writer.WritePropertyName("Brand");
				writer.WriteStartArray();
				foreach (string str in this.Brand)
				{
					writer.WriteValue(str);
				}
				writer.WriteEndArray();

				writer.WritePropertyName("Model");
				writer.WriteStartArray();
				foreach (string str in this.Model)
				{
					writer.WriteValue(str);
				}
				writer.WriteEndArray();
			}
		}
		#endregion

		#region AI search report class

		/// <summary>
		/// AI Search report (database table column)
		/// </summary>
		[Serializable]
		public class AISearchReport
		{
			/// <summary>
			/// Camera Uuid
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public Guid CameraUuid;

			/// <summary>
			/// TrackID. Metadata TrackID
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public int TrackID;

			/// <summary>
			/// Object type
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public string ObjectType = "";

			/// <summary>
			/// Best shot image yn
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public bool IsBestShot;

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
			/// Search with human
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public bool IsHuman;
			/// <summary>
			/// Each result carries its own full condition objects, so the nested output repeats the
			/// same shape as the SearchAI request.
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public MetadataObjectHuman Human = new MetadataObjectHuman();

			/// <summary>
			/// Search with face
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public bool IsFace;
			[MessageDistributor(MessageType.Command)]
			public MetadataObjectFace Face = new MetadataObjectFace();

			/// <summary>
			/// Search with vehicle
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public bool IsVehicle;
			[MessageDistributor(MessageType.Command)]
			public MetadataObjectVehicle Vehicle = new MetadataObjectVehicle();

			/// <summary>
			/// Search with license plate
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public bool IsLicensePlate;
			[MessageDistributor(MessageType.Command)]
			public MetadataObjectLicensePlate LicensePlate = new MetadataObjectLicensePlate();

			/// <summary>
			/// Search with vehicle
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			public bool IsFensafenRoadAIVehicle;
			[MessageDistributor(MessageType.Command)]
			public MetadataObjectFensafenRoadAIVehicle FensafenRoadAIVehicle = new MetadataObjectFensafenRoadAIVehicle();

			/// <summary>
			/// Object type name
			/// </summary>
			public virtual string TypeName
			{
				// This returns the runtime type name, so a derived report writes its own class
				// name rather than AISearchReport.
				get { return this.GetType().Name; }
			}

			/// <summary>
			/// Write data by json format to use WebService
			/// </summary>
			public void WriteJsonData(ref JsonWriter writer)
			{
				// AISearchReport has no base class writer, so TypeName comes first here. The
				// caller must open the object before this call and close it afterwards.
				writer.WritePropertyName("TypeName"); writer.WriteValue(this.TypeName);
				writer.WritePropertyName("CameraUuid"); writer.WriteValue(this.CameraUuid);
				writer.WritePropertyName("TrackID"); writer.WriteValue(this.TrackID);
				writer.WritePropertyName("ObjectType"); writer.WriteValue(this.ObjectType);
				writer.WritePropertyName("IsBestShot"); writer.WriteValue(this.IsBestShot);
				writer.WritePropertyName("Width"); writer.WriteValue(this.Width);
				writer.WritePropertyName("Height"); writer.WriteValue(this.Height);
				// ImageURL and ObjectType start as empty strings, so unless a caller sets them to
				// null they are written as "" rather than null.
				writer.WritePropertyName("ImageURL"); writer.WriteValue(this.ImageURL);

				writer.WritePropertyName("IsHuman"); writer.WriteValue(this.IsHuman);
				writer.WritePropertyName("IsFace"); writer.WriteValue(this.IsFace);
				writer.WritePropertyName("IsVehicle"); writer.WriteValue(this.IsVehicle);
				writer.WritePropertyName("IsLicensePlate"); writer.WriteValue(this.IsLicensePlate);
				writer.WritePropertyName("IsFensafenRoadAIVehicle"); writer.WriteValue(this.IsFensafenRoadAIVehicle);

				// All five condition objects are written regardless of the matching Is flags, the
				// same way the SearchAI request writes them.
				writer.WritePropertyName("Human");
				writer.WriteStartObject();
				this.Human.WriteJsonData(ref writer);
				writer.WriteEndObject();

				writer.WritePropertyName("Face");
				writer.WriteStartObject();
				this.Face.WriteJsonData(ref writer);
				writer.WriteEndObject();

				writer.WritePropertyName("Vehicle");
				writer.WriteStartObject();
				this.Vehicle.WriteJsonData(ref writer);
				writer.WriteEndObject();

				writer.WritePropertyName("LicensePlate");
				writer.WriteStartObject();
				this.LicensePlate.WriteJsonData(ref writer);
				writer.WriteEndObject();

				writer.WritePropertyName("FensafenRoadAIVehicle");
				writer.WriteStartObject();
				this.FensafenRoadAIVehicle.WriteJsonData(ref writer);
				writer.WriteEndObject();
			}
		}
		#endregion
	}
}
