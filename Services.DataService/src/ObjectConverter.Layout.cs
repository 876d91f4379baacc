/*
 * Converts layouts and server units between the in-memory model types and the web-service stub
 * models. convert(Layout) flattens one Layout into a LayoutListStubModel: cameras by channel, tile
 * rectangles, maps with their entries split into ordinary and link entries, and an optional
 * panorama. ConvertLayout reverses that through selectLayout, selectLayoutMap and
 * selectLayoutPanorama, and the list converters call it once per LAYOUTINFO item. ConvertMapInfo
 * swaps a layout's map for a received one while keeping local file paths. The last two methods
 * turn a DecoderServer into a component stub and a server stub into a Vmg, deriving a MAC address
 * from the OID when none is given.
 */
using System;
using System.Collections.Generic;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using Services.DataService.WebService;

namespace Services.DataService
{
    public partial class ObjectConverter
    {
        #region Convert
		//Serialize에서 객체를 생성하고, 리턴에 의한 복사까지 수행하기때문에 파라미터로 레퍼런스를 넘길 필요가 없도록 수정.(속도향상)

		//Layout 설정 보내줄 때
        public static LayoutListStubModel convert(Layout layout)
        {
			// The result always carries exactly one LAYOUTINFO entry, since only one Add happens
			// at the end; receivers reading a list must take index 0.
			LayoutListStubModel layoutList = new LayoutListStubModel();
			layoutList.LAYOUTINFO = new List<LayoutStubModel>();

			LayoutStubModel layoutSrc = new LayoutStubModel();
			layoutSrc.LAYOUT = new LayoutDataStubModel();
			// 20-0807-add:
			layoutSrc.LAYOUT.UID = layout.Uuid.ToString();
			layoutSrc.LAYOUT.ParentUID = layout.ParentUuid.ToString();

			layoutSrc.LAYOUT.Name = layout.Name;
			layoutSrc.LAYOUT.Type = (uint)layout.ConfigType;
			layoutSrc.LAYOUT.Description = layout.Description;
			layoutSrc.LAYOUT.Type = (uint)layout.ConfigType;
			layoutSrc.LAYOUT.LayoutType = layout.m_nLayoutType;
			layoutSrc.LAYOUT.ScreenMode = (int)layout.m_nScreenMode;
			// Sent as text; selectLayout reads it back with new Guid, so a round trip only works
			// if this text is a Guid string or empty.
			layoutSrc.LAYOUT.OwnerShip = layout.m_nOwnerShip.ToString();
			layoutSrc.LAYOUT.LAYOUTCAM = new List<CameraDataStubModel>();

			// Channels are 1-based on the wire: slot i goes out as Channel i+1 and selectLayout
			// writes back to slot Channel-1, so a camera in slot 2 travels as Channel 3. Empty
			// slots are skipped, so only assigned channels are listed. Profile and zoom arrays are
			// read at the same index and must be at least as long as m_lstCamGUID.
			for (int i = 0; i < layout.m_lstCamGUID.Length; i++)
			{
				if (layout.m_lstCamGUID[i] != System.Guid.Empty)
				{
					CameraDataStubModel camSrc = new CameraDataStubModel();
					camSrc.Channel = i + 1;
					camSrc.CamUID = layout.m_lstCamGUID[i].ToString();
					camSrc.profile = layout.m_lstProfileID[i];

					// Zoom settings travel as string extension keys only when they differ from
					// DigitalZoomInfo.Empty; otherwise extension is not assigned. The key names
					// must match those read in selectLayout.
					if (layout.m_lstDigitalZoomInfo[i] != DigitalZoomInfo.Empty)
					{
						camSrc.extension = new Dictionary<string, string>();
						camSrc.extension["ZoomEnable"] = layout.m_lstDigitalZoomInfo[i].ZoomEnable.ToString();
						camSrc.extension["ZoomRatio"] = layout.m_lstDigitalZoomInfo[i].ZoomRatio.ToString();
						camSrc.extension["ZoomCenterX"] = layout.m_lstDigitalZoomInfo[i].ZoomCenterX.ToString();
						camSrc.extension["ZoomCenterY"] = layout.m_lstDigitalZoomInfo[i].ZoomCenterY.ToString();
					}
					layoutSrc.LAYOUT.LAYOUTCAM.Add(camSrc);
				}				
			}

            // Tile rectangles are copied in list order; the grid size goes out separately as
            // totalColumns and totalRows.
            layoutSrc.LAYOUT.tileRectList = new List<TileRectListStubModel>();
            foreach(TilePatternData.TileRect aTileRect in layout.TilePatternData.m_lstTileRect)
			{
                TileRectListStubModel aTileRectSrc = new TileRectListStubModel();
				aTileRectSrc.columnSpan = aTileRect.m_nColumnSpan;
				aTileRectSrc.rowSpan = aTileRect.m_nRowSpan;
				aTileRectSrc.coordinateX = aTileRect.m_nX;
				aTileRectSrc.coordinateY = aTileRect.m_nY;

				layoutSrc.LAYOUT.tileRectList.Add(aTileRectSrc);
			}

			layoutSrc.LAYOUT.totalColumns = layout.TilePatternData.m_nTotalColums;
			layoutSrc.LAYOUT.totalRows = layout.TilePatternData.m_nTotalRows;
			

            layoutSrc.MAP = new List<MapDataStubModel>();

			foreach (Layout.Map map in layout.m_lstMap)
			{
                MapDataStubModel mapSrc = new MapDataStubModel();

				mapSrc.ParentMapID = map.m_nParentMapGUID.ToString();
				// The map's UID carries the layout's Uuid, not an ID of the map itself.
				mapSrc.UID = layout.Uuid.ToString();

				mapSrc.Name = map.m_strMapName;
				mapSrc.Description = map.m_strDescription;
				mapSrc.Floor = map.m_nFloor;
				mapSrc.X = map.m_fMapPosX;
				mapSrc.Y = map.m_fMapPosY;
				mapSrc.Z = map.m_fMapPosZ;
				mapSrc.Zoom = map.m_fMapZoom;
				mapSrc.AngleX = map.m_fMapAngX;
				mapSrc.AngleY = map.m_fMapAngY;

				// Image content is not sent with the layout: IMAGE is empty and ImageSize is 0,
				// while width, height and revision number are kept so the receiver can tell which
				// image revision applies.
				mapSrc.IMAGE = "";

				mapSrc.ImageWidth = map.m_nMapImageWidth;
				mapSrc.ImageHeight = map.m_nMapImageHeight;
				mapSrc.ImageSize = 0;
				mapSrc.RevisionNumber = map.m_nMapImageRevNum;
				mapSrc.IconScale = map.m_fIconScale;
				mapSrc.FontSize = map.m_nFontSize;
				mapSrc.TextLocation = map.m_nTextLocation;
				mapSrc.CoordType = (int)map.m_nCoordType;
				mapSrc.MapMode = map.m_b3DMapMode;
				mapSrc.MAPENTRY = new List<MapEntryDataStubModel>();
				mapSrc.MAPLINKENTRY = new List<MapLinkEntryDataStubModel>();

				// Entries are split by type: OBJ_LINK entries go to MAPLINKENTRY with a
				// LinkedLayoutUID but without UID, ParentUID, SubID, size or coordinates; every
				// other entry goes to MAPENTRY. selectLayoutMap appends MAPENTRY items before
				// MAPLINKENTRY items, so after a round trip link entries follow the others
				// whatever their original order.
				for (int j = 0; j < map.m_lstEntry.Count; j++)
				{
					Layout.Map.MapEntry entry = map.m_lstEntry[j];
					if (entry.m_nEntryType != MAP_OBJECT_TYPE.OBJ_LINK)
					{
                        MapEntryDataStubModel entrySrc = new MapEntryDataStubModel();

						entrySrc.UID = entry.m_nEntryGUID.ToString();
						entrySrc.ParentUID = entry.m_nParentGUID.ToString();

						entrySrc.SubID = entry.m_nEntrySubUID;
						entrySrc.EntryType = (int)entry.m_nEntryType;
						entrySrc.EntrySubType = (int)entry.m_nEntrySubType;
						entrySrc.EntryName = entry.m_strEntryName;
						entrySrc.X = entry.m_fX;
						entrySrc.Y = entry.m_fY;
						entrySrc.Angle = entry.m_fAngle;
						entrySrc.EntrySize = entry.m_fSize;
						entrySrc.ImageName = entry.m_strEntryImageName;
						entrySrc.Latitude = entry.m_fLatitude;
						entrySrc.Longitude = entry.m_fLongitude;

						mapSrc.MAPENTRY.Add(entrySrc);
					}
					else
					{
                        MapLinkEntryDataStubModel linkEntry = new MapLinkEntryDataStubModel();

						linkEntry.EntryType = (int)entry.m_nEntryType;
						linkEntry.EntrySubType = (int)entry.m_nEntrySubType;
						linkEntry.EntryName = entry.m_strEntryName;
						linkEntry.X = entry.m_fX;
						linkEntry.Y = entry.m_fY;
						linkEntry.Angle = entry.m_fAngle;
						linkEntry.ImageName = entry.m_strEntryImageName;
						linkEntry.LinkedLayoutUID = entry.m_nLinkedLayoutGUID.ToString();
						mapSrc.MAPLINKENTRY.Add(linkEntry);
					}
				}

				layoutSrc.MAP.Add(mapSrc);
			}

			// A panorama is sent only when a panorama camera is set, and the list then holds a
			// single element; ConvertLayout reads only index 0.
			if (layout.m_PanoramaInfo.m_nPanoramaCamGUID != System.Guid.Empty)
			{
				layoutSrc.Panorama = new List<PanoramaDataStubModel>();

				PanoramaDataStubModel panoramaSrc = new PanoramaDataStubModel();
				panoramaSrc.CameraUID = layout.m_PanoramaInfo.m_nPanoramaCamGUID.ToString();
				panoramaSrc.HolizontalFov = layout.m_PanoramaInfo.m_fHorFov;
				panoramaSrc.VerticalFov = layout.m_PanoramaInfo.m_fVerFov;
				panoramaSrc.StartPanAngle = layout.m_PanoramaInfo.m_nStartPanAngle;
				panoramaSrc.StartTiltAngle = layout.m_PanoramaInfo.m_nStartTiltAngle;
				panoramaSrc.EndPanAngle = layout.m_PanoramaInfo.m_nEndPanAngle;
				panoramaSrc.EndTiltAngle = layout.m_PanoramaInfo.m_nEndTiltAngle;
				panoramaSrc.PanMoveValue = layout.m_PanoramaInfo.m_nPanMoveValue;
				panoramaSrc.TiltMoveValue = layout.m_PanoramaInfo.m_nTiltMoveValue;
				layoutSrc.Panorama.Add(panoramaSrc);
			}

			layoutList.LAYOUTINFO.Add(layoutSrc);

			return layoutList;
		}

        //Layout단일정보 변환작업
        public static Layout ConvertLayout(LayoutStubModel layoutModel)
        {
			// Maps are appended in the model's order; a null or empty MAP adds none. When Panorama
			// is null or empty, m_PanoramaInfo keeps whatever the Layout constructor gave it.
			Layout layout = selectLayout(layoutModel.LAYOUT);

			if (layoutModel.MAP!=null && layoutModel.MAP.Count>0)
			{
				foreach (MapDataStubModel mapModel in layoutModel.MAP)
				{
					Layout.Map map = selectLayoutMap(mapModel);
					layout.m_lstMap.Add(map);
				}
			}

			if (layoutModel.Panorama != null && layoutModel.Panorama.Count > 0)
			{
				Layout.Panorama panorama = selectLayoutPanorama(layoutModel.Panorama[0]);
				layout.m_PanoramaInfo = panorama;
			}
			return layout;
		}

		// Layout 단일정보
		// Refactoring 2021.07.05

		private static Layout selectLayout(LayoutDataStubModel layoutDataModel)
		{
			// Null or empty ID strings become Guid.Empty; any other text must parse as a Guid, or
			// new Guid throws a FormatException and the whole conversion fails.
			Layout layoutData = new Layout(System.Guid.Empty, System.Guid.Empty);
			layoutData.Uuid = !String.IsNullOrEmpty(layoutDataModel.UID) ? new Guid(layoutDataModel.UID) : System.Guid.Empty;
            
			layoutData.ParentUuid = !String.IsNullOrEmpty(layoutDataModel.ParentUID) ? new Guid(layoutDataModel.ParentUID) : System.Guid.Empty;
			layoutData.Name = layoutDataModel.Name;
			layoutData.Description = layoutDataModel.Description;
			layoutData.m_nLayoutType = (uint)layoutDataModel.LayoutType;
			layoutData.m_nScreenMode = (SCREEN_MODE)layoutDataModel.ScreenMode;
			layoutData.m_nOwnerShip = !String.IsNullOrEmpty(layoutDataModel.OwnerShip) ? new Guid(layoutDataModel.OwnerShip) : Guid.Empty;

			if (layoutDataModel.LAYOUTCAM != null)
			{
				foreach(CameraDataStubModel camModel in layoutDataModel.LAYOUTCAM)
				{
					// Entries without a camera ID are skipped. Channel is 1-based, so Channel 0 or
					// a channel past the array length throws an out-of-range exception.
					if (String.IsNullOrEmpty(camModel.CamUID)) continue;

					layoutData.m_lstCamGUID[camModel.Channel-1] = new Guid(camModel.CamUID);
					layoutData.m_lstProfileID[camModel.Channel-1] = (uint)camModel.profile;

					if (camModel.extension!=null)
					{
						// Missing keys keep these defaults, and a failed TryParse also leaves
						// false or 0. Zoom info is stored only when enable ends up true, so an
						// extension with ZoomEnable "False" and ZoomRatio "2" stores nothing and
						// the slot keeps its previous value.
						bool enable = false;
						float ratio = 0f, centerX = 0f, centerY = 0f;

						if (camModel.extension.ContainsKey("ZoomEnable"))
						{
							bool.TryParse(camModel.extension["ZoomEnable"], out enable);
						}

						if (camModel.extension.ContainsKey("ZoomRatio"))
						{
							float.TryParse(camModel.extension["ZoomRatio"], out ratio);
						}

						if (camModel.extension.ContainsKey("ZoomCenterX"))
						{
							float.TryParse(camModel.extension["ZoomCenterX"], out centerX);
						}

						if (camModel.extension.ContainsKey("ZoomCenterY"))
						{
							float.TryParse(camModel.extension["ZoomCenterY"], out centerY);
						}

						if (enable)
						{
							layoutData.m_lstDigitalZoomInfo[camModel.Channel-1] = new DigitalZoomInfo(enable, ratio, centerX, centerY);
						}
					}
				}
			}

			if (layoutDataModel.tileRectList != null)
			{
				// The tile pattern is replaced only when tileRectList is present; without it the
				// layout keeps the pattern its constructor created, and totalColumns and totalRows
				// are ignored.
				layoutData.TilePatternData = new TilePatternData();
				layoutData.TilePatternData.m_nTotalColums = (int)layoutDataModel.totalColumns;
				layoutData.TilePatternData.m_nTotalRows = (int)layoutDataModel.totalRows;
				layoutData.TilePatternData.m_lstTileRect = new List<TilePatternData.TileRect>();

				foreach (TileRectListStubModel tileRect in layoutDataModel.tileRectList)
				{
					TilePatternData.TileRect rect = new TilePatternData.TileRect();
					rect.m_nRowSpan = (int)tileRect.rowSpan;
					rect.m_nColumnSpan = (int)tileRect.columnSpan;
					rect.m_nX = (int)tileRect.coordinateX;
					rect.m_nY = (int)tileRect.coordinateY;

					layoutData.TilePatternData.m_lstTileRect.Add(rect);

				}
			}
			return layoutData;
		}

		// 맵 단일정보
		private static Layout.Map selectLayoutMap(MapDataStubModel mapDataModel)
		{
			Layout.Map mapData = new Layout.Map();
			// ParentMapID wins; the check below falls back to UID only when ParentMapID is null or
			// empty.
			mapData.m_nParentMapGUID = !String.IsNullOrEmpty(mapDataModel.ParentMapID) ? new Guid(mapDataModel.ParentMapID): Guid.Empty;

			mapData.m_strMapName = mapDataModel.Name;
			mapData.m_strDescription = mapDataModel.Description;
			mapData.m_nFloor = (int)mapDataModel.Floor;
			mapData.m_fMapPosX = mapDataModel.X;
			mapData.m_fMapPosY = mapDataModel.Y;
			mapData.m_fMapPosZ = mapDataModel.Z;
			mapData.m_fMapZoom = mapDataModel.Zoom;
			mapData.m_fMapAngX = mapDataModel.AngleX;
			mapData.m_fMapAngY = mapDataModel.AngleY;

			// UID is used only when no ParentMapID was given. On send, UID is filled
			// from the layout's Uuid.
			if (String.IsNullOrEmpty(mapDataModel.ParentMapID))
				mapData.m_nParentMapGUID = !String.IsNullOrEmpty(mapDataModel.UID) ? new Guid(mapDataModel.UID) : Guid.Empty;

			mapData.m_nMapImageWidth = (int)mapDataModel.ImageWidth;
			mapData.m_nMapImageHeight = (int)mapDataModel.ImageHeight;
			mapData.m_nMapImageRevNum = (int)mapDataModel.RevisionNumber;
			mapData.m_fIconScale = mapDataModel.IconScale;
			mapData.m_nFontSize = (int)mapDataModel.FontSize;
			mapData.m_nTextLocation = (int)mapDataModel.TextLocation;
			mapData.m_nCoordType = (MAP_COORD_TYPE)mapDataModel.CoordType;
			mapData.m_b3DMapMode = mapDataModel.MapMode;

			if (mapDataModel.MAPENTRY != null)
			{
				foreach (MapEntryDataStubModel entryData in mapDataModel.MAPENTRY)
				{
					Layout.Map.MapEntry entry = new Layout.Map.MapEntry();
					// Ordinary entries keep their own and parent IDs; empty IDs become Guid.Empty,
					// and malformed ones throw.
					entry.m_nEntryGUID = !String.IsNullOrEmpty(entryData.UID) ? new Guid(entryData.UID): Guid.Empty;
					entry.m_nParentGUID = !String.IsNullOrEmpty(entryData.ParentUID) ? new Guid(entryData.ParentUID) : Guid.Empty;
					entry.m_nEntrySubUID = (uint)entryData.SubID;
					entry.m_nEntryType = (MAP_OBJECT_TYPE)entryData.EntryType;
					entry.m_nEntrySubType = (MAP_OBJECT_SUBTYPE)entryData.EntrySubType;
					entry.m_strEntryName = entryData.EntryName;
					entry.m_fX = entryData.X;
					entry.m_fY = entryData.Y;
					entry.m_fAngle = entryData.Angle;
					entry.m_fSize = entryData.EntrySize;
					entry.m_strEntryImageName = entryData.ImageName;
					entry.m_fLatitude = entryData.Latitude;
					entry.m_fLongitude = entryData.Longitude;

					mapData.m_lstEntry.Add(entry);
				}
			}

			if (mapDataModel.MAPLINKENTRY != null)
			{
				foreach (MapLinkEntryDataStubModel entryData in mapDataModel.MAPLINKENTRY)
				{
					// Link entries carry no entry, parent or sub ID, size or coordinates, so those
					// fields keep MapEntry's defaults; only the linked layout ID is parsed.
					Layout.Map.MapEntry entry = new Layout.Map.MapEntry();
					entry.m_nEntryType = (MAP_OBJECT_TYPE)entryData.EntryType;
					entry.m_nEntrySubType = (MAP_OBJECT_SUBTYPE)entryData.EntrySubType;
					entry.m_strEntryName = entryData.EntryName;
					entry.m_fX = entryData.X;
					entry.m_fY = entryData.Y;
					entry.m_fAngle = entryData.Angle;
					entry.m_strEntryImageName = entryData.ImageName;
					entry.m_nLinkedLayoutGUID = !String.IsNullOrEmpty(entryData.LinkedLayoutUID) ? new Guid(entryData.LinkedLayoutUID) : Guid.Empty;

					mapData.m_lstEntry.Add(entry);
				}
			}

			return mapData;
		}

		// 파노라마 정보
		private static Layout.Panorama selectLayoutPanorama(PanoramaDataStubModel panoramaDataModel)
		{
			Layout.Panorama panoramaData = new Layout.Panorama();
			// An empty camera ID gives Guid.Empty, which convert(Layout) treats as no panorama and
			// does not send back.
			panoramaData.m_nPanoramaCamGUID = !String.IsNullOrEmpty(panoramaDataModel.CameraUID) ? new Guid(panoramaDataModel.CameraUID) : Guid.Empty;
			panoramaData.m_fHorFov = panoramaDataModel.HolizontalFov;
			panoramaData.m_fVerFov = panoramaDataModel.VerticalFov;
			panoramaData.m_nStartPanAngle = (int)panoramaDataModel.StartPanAngle;
			panoramaData.m_nStartTiltAngle = (int)panoramaDataModel.StartTiltAngle;
			panoramaData.m_nEndPanAngle = (int)panoramaDataModel.EndPanAngle;
			panoramaData.m_nEndTiltAngle = (int)panoramaDataModel.EndTiltAngle;
			panoramaData.m_nPanMoveValue = (int)panoramaDataModel.PanMoveValue;
			panoramaData.m_nTiltMoveValue = (int)panoramaDataModel.TiltMoveValue;

			return panoramaData;
		}

		// 20-0820-chg: 모델에 따라 레이아웃 리스트 구분하여 추가함
		// Layout List
		// Refactoring 2021.07.05
		public static List<Layout> ConvertLayoutList(LayoutListStubModel layoutListModel)
        {
			List<Layout> layoutList = new List<Layout>();

			// LAYOUTINFO must not be null here, unlike in ConvertLayoutListForVMC. Every entry is
			// converted before filtering, so a malformed ID in a layout that would be dropped
			// still throws.
			foreach (LayoutStubModel aLayoutInfo in layoutListModel.LAYOUTINFO)
			{
				Layout layout = ConvertLayout(aLayoutInfo);
				// 20-0819-chg:
				if (CommUtil.GetModelType() == MODEL_TYPE.RMS || CommUtil.GetModelType() == MODEL_TYPE.WMS)
				{
					if (layout.m_nLayoutType == (uint)LayoutType.STANDARD)
					{
						layoutList.Add(layout);
					}
				}
				else if (CommUtil.GetModelType() == MODEL_TYPE.PAPILLON)
				{
					layoutList.Add(layout);
				}
				else
				{
					if (layout.m_nLayoutType == (uint)LayoutType.STANDARD)
					{
						layoutList.Add(layout);
					}
				}
			}


			return layoutList;
		}

		// Layout List
		// Refactoring 2021.07.05
		public static List<Layout> ConvertLayoutListForVMC(LayoutListStubModel layoutListModel)
		{
			List<Layout> layoutList = new List<Layout>();

			// No filtering by model or layout type; a null LAYOUTINFO gives an empty list rather
			// than an exception.
			if (layoutListModel.LAYOUTINFO != null)
			{
				foreach (LayoutStubModel aLayoutInfo in layoutListModel.LAYOUTINFO)
				{


					Layout layout = ConvertLayout(aLayoutInfo);
					layoutList.Add(layout);
				}
			}

			return layoutList;
		}

		// 맵관련
		// Refactoring 2021.07.05
		public static void ConvertMapInfo(MapDataStubModel mapDataModel, ref Layout layout)
		{
			// The received map becomes the only map. Image and icon paths are not part of the stub
			// model, so they are copied from the current first map before Clear; after Clear they
			// would be lost. With no existing map they keep Map's defaults.
			Layout.Map mapFirst = selectLayoutMap(mapDataModel);
			if (layout.m_lstMap.Count > 0)
			{
				mapFirst.m_strMapImagePath = layout.m_lstMap[0].m_strMapImagePath;
				mapFirst.m_strIconCabPath = layout.m_lstMap[0].m_strIconCabPath;
			}
			
			layout.m_lstMap.Clear();
			layout.m_lstMap.Add(mapFirst);
        }
		#endregion

		/// <summary>
		/// Builds one key/value pair for additional-information lists.
		/// </summary>
		private static AdditionalInfoStubModel MakeAdditionalInfo(string strKey, string strValue)
		{
            AdditionalInfoStubModel info = new AdditionalInfoStubModel();
			info.Key = strKey;
			info.Value = strValue;
			
			return info;
		}

		public static SvmComponentStubModel convert(DecoderServer decoder)
		{
            // Base unit fields and network info are filled first, then the OID is turned from its
            // byte form into component.oid, and the decoder-specific settings are copied one to
            // one.
            SvmComponentStubModel component = new SvmComponentStubModel();

			ConvertBaseUnit(ref component, decoder);
			component.networkInfo = ConvertNetworkInfo(decoder.NetInfo);

			CommUtil.ConvertbyteOIDTostrOID(ref component.oid, CommUtil.GetOIDFromBaseUnit(decoder));
			component.userGroupGuid = decoder.m_UserGroupUuid.ToString();
			component.pcSpec = decoder.m_strPCSpec;
			component.decoderType = (int)decoder.m_nDecoderType;
            component.maxMonitorCnt = decoder.m_nMaxMonitorCnt;
            component.activeMonitorCnt = decoder.m_nActiveMonitorCnt;
			component.displayOSD = (int)decoder.m_nDisplayOSD;
            component.tilePatternCap = decoder.m_nTilePatternCap;
            component.useIFrame = decoder.m_nUseIFrame;
            component.useLowResolution = decoder.m_nUseLowResolution;
            component.videoBuffer = decoder.m_nVideoBuffer;
			component.cudaDecoderCap = decoder.m_bCudaDecoderCap;
            component.useCudaDecoder = decoder.m_bUseCudaDecoder;
            component.cudaDecoderChannel = decoder.m_nCudaDecoderChannel;
            component.licenseChannel = decoder.m_nLicenseChannel;
			component.qsvDecoderCap = decoder.m_bQsvDecoderCap;
			component.useQsvDecoder = decoder.m_bUseQsvDecoder;
			component.highProfileTileWidth = decoder.m_nHighProfileTileWidth;
			component.highProfileTileHeight = decoder.m_nHighProfileTileHeight;

			return component;
		}
        public static Vmg ConvertStubModelToVmg(SvmServerStubModel server)
        {
            // Base unit data and network info come first, because the MAC fallback below tests the
            // MAC address that ConvertNetworkInfo produced.
            var vmg = new Vmg();
            ConvertBaseUnitData(ref vmg, server);
            // 2021.07.05. macAddress를 0입력처리하여 OID로 생성되는 기존코드 수정.
            // MacAddress가 공백이면, OID에서 생성함.
            vmg.NetInfo = ConvertNetworkInfo(server.networkInfo);
            vmg.NetInfo.m_bUseSSL = server.useSSL;
            // The fallback runs only when the MAC is exactly "" and the OID has the device length.
            // It skips the first two characters and joins the six two-character groups at offsets
            // 2 to 12 with colons, so characters 2 to 13 "AABBCCDDEEFF" become
            // "AA:BB:CC:DD:EE:FF".
            if (vmg.NetInfo.m_strMacAddress == "" && server.oid.Length == (int)eOIDCount.DEVICE_OID)
            {
                //JSON String 형식
                vmg.NetInfo.m_strMacAddress += server.oid.Substring(2, 2) + ":";
                vmg.NetInfo.m_strMacAddress += server.oid.Substring(4, 2) + ":";
                vmg.NetInfo.m_strMacAddress += server.oid.Substring(6, 2) + ":";
                vmg.NetInfo.m_strMacAddress += server.oid.Substring(8, 2) + ":";
                vmg.NetInfo.m_strMacAddress += server.oid.Substring(10, 2) + ":";
                vmg.NetInfo.m_strMacAddress += server.oid.Substring(12, 2);
            }
            // Only null maps to Guid.Empty; an empty or malformed string makes new Guid throw.
            // ParentUuid is then set to the same value, placing the VMG under its user group.
            vmg.m_UserGroupUuid = server.userGroupGuid != null ? new System.Guid(server.userGroupGuid) : System.Guid.Empty;
			vmg.ParentUuid = vmg.m_UserGroupUuid;
            // A null pcSpec is stored as an empty string.
            vmg.m_strPCSpec = server.pcSpec != null ? server.pcSpec : "";
            vmg.m_nLicenseChannel = (uint)server.licenseChannel;

			return vmg;
        }
	}
}
