internal partial class Module1
{
	/// <summary>
	/// Forwards the vector pointer to fya unchanged. The wrapper adds no check of its own, so any
	/// state fya needs must already hold when this is called.
	/// </summary>
	internal static unsafe void ReleaseBuffer(std.HolidayVector* m)
	{
		fya(m);
	}

	/// <summary>
	/// Reinterprets the storage address as a pointer to its first pointer-sized slot. No offset is
	/// added, so this only works while the element pointer sits at the very start of the storage.
	/// The other Cast and As helpers below follow the same pattern and rely on the same layout.
	/// </summary>
	internal static unsafe mediaserver.recorder.media_holiday_s** CastToElementPointers(std.HolidayVectorStorage* m)
	{
		return (mediaserver.recorder.media_holiday_s**)m;
	}

	internal static unsafe std.HolidayAllocator* AsBlockPointer(std.HolidayVectorStorage* m)
	{
		return (std.HolidayAllocator*)m;
	}

	internal static unsafe void AssignRange(std.HolidayVector* m, mediaserver.recorder.media_holiday_s* A_0, mediaserver.recorder.media_holiday_s* A_1)
	{

	}

	internal static unsafe std.HolidayAllocator* AsBlockHandle(std.MediumStateBlockH* m)
	{
		return (std.HolidayAllocator*)m;
	}

	/// <summary>
	/// Passes the pointer, the caller's count and the constant 20 to gcs. AllocateElements hands
	/// the same constant 20 to gbx. The allocator argument m is never read, so any allocator
	/// instance takes the same path.
	/// </summary>
	internal static unsafe void DeallocateElements(std.HolidayAllocator* m, mediaserver.recorder.media_holiday_s* _Ptr, ulong _Count)
	{
		gcs((void*)_Ptr, _Count, 20UL);
	}

	internal static unsafe mediaserver.recorder.media_holiday_s** CastToElementHandles(std.HolidayVectorStorage* m)
	{
		return (mediaserver.recorder.media_holiday_s**)m;
	}

	internal static unsafe std.HolidayVectorData* CastToCdHandle(std.HolidayVectorStorage* m)
	{
		return (std.HolidayVectorData*)m;
	}

	internal static unsafe void MoveAssignStorage(std.HolidayVectorStorage* m, std.HolidayVectorStorage* _Right)
	{

	}

	internal static unsafe void ResetStorage(std.HolidayVectorStorage* m)
	{

	}

	internal static unsafe void EraseRange(std.HolidayVector* m, mediaserver.recorder.media_holiday_s* _First, mediaserver.recorder.media_holiday_s* _Last)
	{

	}

	/// <summary>
	/// Returns a fixed cap without reading the vector. GetMaxElementCountForNil,
	/// GetMaxAllocationCount and GetMaxBufferCount return the same literal, so changing one of them
	/// alone makes the reported limits disagree.
	/// </summary>
	internal static unsafe ulong GetMaxSize(std.HolidayVector* m)
	{
		return 922337203685477580UL;
	}

	internal static unsafe std.HolidayVectorData* AsCdHandle(std.MediumStateBlockH* m)
	{
		return (std.HolidayVectorData*)m;
	}

	internal static unsafe ulong GetMaxElementCountForNil(std.HolidayAllocator* m, std._Nil A_0)
	{
		return 922337203685477580UL;
	}

	/// <summary>
	/// Sends the count, the constant 20 and true to gbx and casts the result to an element pointer.
	/// A count of zero is passed through as is. Like DeallocateElements, it ignores m.
	/// </summary>
	internal static unsafe mediaserver.recorder.media_holiday_s* AllocateElements(std.HolidayAllocator* m, ulong _Count)
	{
		return (mediaserver.recorder.media_holiday_s*)gbx(_Count, 20UL, true);
	}

	internal static unsafe std.HolidayVectorData* CastToCdStorage(std.HolidayVectorStorage* m)
	{
		return (std.HolidayVectorData*)m;
	}

	internal static unsafe std.HolidayAllocator* CastToBlockStorage(std.HolidayVectorStorage* m)
	{
		return (std.HolidayAllocator*)m;
	}

	/// <summary>
	/// Identical to DeallocateElements except that it takes the buffer allocator type. Blocks from
	/// AllocateBuffer come back through here with the same constant 20.
	/// </summary>
	internal static unsafe void DeallocateBuffer(std.HolidayBufferAllocator* m, mediaserver.recorder.media_holiday_s* _Ptr, ulong _Count)
	{
		gcs((void*)_Ptr, _Count, 20UL);
	}

	internal static unsafe std.HolidayVectorData* AsCdStorage(std.MediumStateBlockH* m)
	{
		return (std.HolidayVectorData*)m;
	}

	internal static unsafe std.HolidayAllocator* AsBlockStorage(std.MediumStateBlockH* m)
	{
		return (std.HolidayAllocator*)m;
	}

	internal static unsafe ulong GetMaxAllocationCount(std.HolidayBufferAllocator* _Al)
	{
		return 922337203685477580UL;
	}

	internal static unsafe mediaserver.recorder.media_holiday_s* AllocateBuffer(std.HolidayBufferAllocator* m, ulong _Count)
	{
		return (mediaserver.recorder.media_holiday_s*)gbx(_Count, 20UL, true);
	}

	internal static unsafe ulong GetMaxBufferCount(std.HolidayBufferAllocator* m)
	{
		return 922337203685477580UL;
	}

	/// <summary>
	/// Returns its argument unchanged. Like every PassThrough helper below, it does no copy and no
	/// null check, so a null input comes straight back as null.
	/// </summary>
	internal static unsafe mediaserver.recorder.media_holiday_s* PassThroughValue(mediaserver.recorder.media_holiday_s* _Val)
	{
		return _Val;
	}

	internal static unsafe mediaserver.recorder.media_holiday_s* PassThroughPointer(mediaserver.recorder.media_holiday_s* _Ptr)
	{
		return _Ptr;
	}

	internal static unsafe std.HolidayAllocator* PassThroughBlock(std.HolidayAllocator* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.HolidayVector* PassThroughContainer(std.HolidayVector* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void DestroyRange(mediaserver.recorder.media_holiday_s* _First, mediaserver.recorder.media_holiday_s* _Last, std.HolidayAllocator* _Al)
	{

	}

	internal static unsafe std.HolidayAllocator* PassThroughBlockHandle(std.HolidayAllocator* m)
	{
		return m;
	}

	internal static unsafe std.HolidayBufferAllocator* PassThroughBuffer(std.HolidayBufferAllocator* m)
	{
		return m;
	}

	internal static unsafe mediaserver.recorder.media_holiday_s* PassThroughElement(mediaserver.recorder.media_holiday_s* _Arg)
	{
		return _Arg;
	}

	internal static unsafe mediaserver.recorder.media_holiday_s* PassThroughItem(mediaserver.recorder.media_holiday_s* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.HolidayAllocator* PassThroughBlockRef(std.HolidayAllocator* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void ConstructRange(mediaserver.recorder.media_holiday_s* A_0, mediaserver.recorder.media_holiday_s* A_1, std.HolidayAllocator* A_2, std.HolidayConstructTag A_3)
	{

	}

	/// <summary>
	/// Returns m without reading _Right. Assigning one holiday allocator over another therefore
	/// writes nothing to memory.
	/// </summary>
	internal static unsafe std.HolidayAllocator* AssignBlock(std.HolidayAllocator* m, std.HolidayAllocator* _Right)
	{
		return m;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe std.HolidayBufferAllocator* AssignBuffer(std.HolidayBufferAllocator* m, std.HolidayBufferAllocator* A_0)
	{
		return m;
	}

	internal static unsafe mediaserver.recorder.media_holiday_s* PassThroughSource(mediaserver.recorder.media_holiday_s* _Src)
	{
		return _Src;
	}

	/// <summary>
	/// Writes _Src into the slot at _Dest and returns _Dest, so a caller can keep using the same
	/// slot address. _Dest must point at writable memory. A null _Src is stored like any other
	/// value.
	/// </summary>
	internal static unsafe mediaserver.recorder.media_holiday_s** StoreElementPointer(mediaserver.recorder.media_holiday_s** _Dest, mediaserver.recorder.media_holiday_s* _Src)
	{
		*_Dest = _Src;
		return _Dest;
	}

	/// <summary>
	/// Returns m. The two element-pointer arguments are accepted but never read.
	/// </summary>
	internal static unsafe std._Really_trivial_ptr_iterator_tag* PassThroughIteratorTag(std._Really_trivial_ptr_iterator_tag* m, mediaserver.recorder.media_holiday_s** A_0, mediaserver.recorder.media_holiday_s** A_1)
	{
		return m;
	}

	internal static unsafe std.CharAllocator* PassThroughAllocatorA(std.CharAllocator* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Returns m without reading _Right. Nothing is copied from the allocator into the value.
	/// </summary>
	internal static unsafe std.EoValue* AssignFromAllocator(std.EoValue* m, std.CharAllocator* _Right)
	{
		return m;
	}

	internal static unsafe std.CharAllocator* PassThroughAllocatorPair(std.CharAllocator* m, std.CharAllocator* _Al)
	{
		return m;
	}

	/// <summary>
	/// Returns the second argument s, not m. The _Nil tag only selects this overload.
	/// </summary>
	internal static unsafe std.EoValue* PassThroughStringNil(std.EoValue* m, std.EoValue* s, std._Nil A_0)
	{
		return s;
	}

	internal static unsafe void ResetContainerBase(std._Container_base0* m)
	{

	}

	internal static unsafe void CopyContainerBase(std._Container_base0* m, std._Container_base0* A_0)
	{

	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe std.CharAllocator* AssignAllocator(std.CharAllocator* m, std.CharAllocator* A_0)
	{
		return m;
	}

	internal static unsafe std.EoValue* AssignStringStorage(std.EoValue* m, std.EoValue* _Right)
	{
		return m;
	}

	internal static unsafe std.EoValue* PassThroughString(std.EoValue* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.EoValue* PassThroughStringRef(std.EoValue* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Copies _Count bytes from _First2 to _First1 and returns the destination in both branches.
	/// When _Count is zero, memmove is skipped and no memory is touched, so empty copies pass even
	/// with unusable pointers. Otherwise memmove performs the copy, which is correct for
	/// overlapping ranges and returns its first argument. For example, _Count 5 copies bytes 0 to 4
	/// of _First2 into bytes 0 to 4 of _First1.
	/// </summary>
	internal static unsafe sbyte* CopyCharacters(sbyte* _First1, sbyte* _First2, ulong _Count)
	{
		sbyte* array;
		if (_Count == 0UL)
		{
			array = _First1;
		}
		else
		{
			array = (sbyte*)memmove((void*)_First1, (void*)_First2, _Count);
		}
		return array;
	}

	internal static unsafe std.StringValue* CastToStringBuffer(std.WideStateBlockC* m)
	{
		return (std.StringValue*)m;
	}

	internal static unsafe std.StringValue* CastToStringBufferAlt(std.FdAllocator* m)
	{
		return (std.StringValue*)m;
	}

	/// <summary>
	/// Char allocators report ulong.MaxValue as their limit, unlike the smaller fixed cap used by
	/// the holiday helpers. GetMaxStringSize and GetMaxStringSizeForNil return the same value.
	/// </summary>
	internal static unsafe ulong GetAllocatorMaxSize(std.CharAllocator* m)
	{
		return ulong.MaxValue;
	}

	internal static unsafe ulong GetMaxStringSize(std.CharAllocator* _Al)
	{
		return ulong.MaxValue;
	}

	internal static unsafe ulong GetMaxStringSizeForNil(std.EoValue* m, std._Nil A_0)
	{
		return ulong.MaxValue;
	}

	internal static unsafe std.EoValue* CastToStringHandle(std.WideStateBlockC* m)
	{
		return (std.EoValue*)m;
	}

	internal static unsafe std.EoValue* CastToStringHandleAlt(std.FdAllocator* m)
	{
		return (std.EoValue*)m;
	}

	/// <summary>
	/// Returns one below ulong.MaxValue without reading the node.
	/// </summary>
	internal static unsafe ulong GetMaxNodeCount(std.BdNode* m)
	{
		return 18446744073709551614UL;
	}

	/// <summary>
	/// Calls gbx in the same shape as AllocateElements, but with the constant 1 where that method
	/// passes 20. DeallocateCharacters and DeallocateStringCharacters pass the matching 1 back to
	/// gcs.
	/// </summary>
	internal static unsafe sbyte* AllocateCharacters(std.CharAllocator* m, ulong _Count)
	{
		return (sbyte*)gbx(_Count, 1UL, true);
	}

	internal static unsafe sbyte* AllocateStringCharacters(std.EoValue* m, ulong _Count)
	{
		return (sbyte*)gbx(_Count, 1UL, true);
	}

	/// <summary>
	/// Returns _Where and ignores _Size. The memory at _Where must already exist and be large
	/// enough, and nothing in it is cleared.
	/// </summary>
	internal static unsafe void* PlacementNew(ulong _Size, void* _Where)
	{
		return _Where;
	}

	/// <summary>
	/// A null _Ptr skips the store entirely. When _Ptr is non-null, s is always dereferenced, so s
	/// must then point at a readable slot.
	/// </summary>
	internal static unsafe void CopyPointerAssign(std.CharAllocator* m, sbyte** _Ptr, sbyte** s)
	{
		if (_Ptr != null)
		{
			*_Ptr = *s;
		}
	}

	/// <summary>
	/// Behaves the same as CopyPointerAssign. Only the order of the allocator and source names
	/// differs. The pointer value is copied, and the source slot keeps its value.
	/// </summary>
	internal static unsafe void MovePointerAssign(std.CharAllocator* _Al, sbyte** _Ptr, sbyte** m)
	{
		if (_Ptr != null)
		{
			*_Ptr = *m;
		}
	}

	internal static unsafe sbyte** PassThroughCharPointerRef(sbyte** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// String-value variant of CopyPointerAssign with the same null rule: nothing is written when
	/// _Ptr is null.
	/// </summary>
	internal static unsafe void CopyStringPointer(std.EoValue* m, sbyte** _Ptr, sbyte** s)
	{
		if (_Ptr != null)
		{
			*_Ptr = *s;
		}
	}

	internal static unsafe std.StringValue._Bxty* PassThroughBxty(std.StringValue._Bxty* m)
	{
		return m;
	}

	internal static unsafe void ReleaseBxty(std.StringValue._Bxty* m)
	{
		
	}

	internal static unsafe void ReleaseStringBuffer(std.StringValue* m)
	{
		
	}

	internal static unsafe void ReleaseStringBufferOwner(std.WideStateBlockC* m)
	{
		
	}

	internal static unsafe void ReleaseStringBufferAlt(std.FdAllocator* m)
	{
		
	}

	internal static unsafe void DeallocatePointerArray(std.CharAllocator* m, sbyte** _Ptr)
	{
		
	}

	internal static unsafe void DeallocatePointerArrayAlt(std.CharAllocator* _Al, sbyte** _Ptr)
	{
		
	}

	internal static unsafe void DeallocateStringPointers(std.EoValue* m, sbyte** _Ptr)
	{
		
	}

	internal static unsafe sbyte** PassThroughCharPointer(sbyte** _Val)
	{
		return _Val;
	}

	internal static unsafe std.StringValue._Bxty* CastToBxty(std.FdAllocator* m)
	{
		return (std.StringValue._Bxty*)m;
	}

	/// <summary>
	/// Releases a character block through gcs with the constant 1, which matches
	/// AllocateCharacters. The allocator argument m is not read.
	/// </summary>
	internal static unsafe void DeallocateCharacters(std.CharAllocator* m, sbyte* _Ptr, ulong _Count)
	{
		gcs((void*)_Ptr, _Count, 1UL);
	}

	internal static unsafe void DeallocateStringCharacters(std.EoValue* m, sbyte* _Ptr, ulong _Count)
	{
		gcs((void*)_Ptr, _Count, 1UL);
	}

	internal static unsafe std.EoValue* CastToStringStorage(std.WideStateBlockC* m)
	{
		return (std.EoValue*)m;
	}

	internal static unsafe std.EoValue* CastToStringStorageAlt(std.FdAllocator* m)
	{
		return (std.EoValue*)m;
	}

	internal static unsafe std.StringValue* CastToStringBase(std.WideStateBlockC* m)
	{
		return (std.StringValue*)m;
	}

	internal static unsafe std.StringValue* CastToStringBaseAlt(std.FdAllocator* m)
	{
		return (std.StringValue*)m;
	}

	/// <summary>
	/// Copies one sbyte. Neither pointer is checked, so both must be valid.
	/// </summary>
	internal static unsafe void CopyCharacter(sbyte* _Left, sbyte* _Right)
	{
		*_Left = *_Right;
	}

	internal static unsafe sbyte* PassThroughCharacter(sbyte* _Ptr)
	{
		return _Ptr;
	}

	/// <summary>
	/// Reinterprets the record-times struct as an AzNode and calls gxb. ReleaseAz calls the same
	/// function, so both release paths share one routine. This requires the struct to begin with
	/// the AzNode layout.
	/// </summary>
	internal static unsafe void ReleaseRecordTimes(mediaserver.recorder.media_recordtimes_s* m)
	{
		gxb((std.AzNode*)m);
	}

	internal static unsafe void ResetRecordPoint(mediaserver.recorder.media_record_pointf_s* m)
	{
		
	}

	internal static unsafe void ResetSearchReport(mediaserver.recorder.forensic_search_report_s* m)
	{
		
	}

	/// <summary>
	/// fgetc returns EOF (-1) at end of file or on error, and then *_Byte is left untouched and
	/// false is returned. Any other result fits in a byte and is stored truncated. For example, a
	/// read of 200 is stored as -56.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool ReadByte(sbyte* _Byte, _iobuf* _File)
	{
		int num = fgetc(_File);
		bool result;
		if (num == -1)
		{
			result = false;
		}
		else
		{
			*_Byte = (sbyte)num;
			result = true;
		}
		return result;
	}

	/// <summary>
	/// fputc returns EOF (-1) on failure, so the result is true exactly when the character was
	/// written.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool WriteByte(sbyte _Byte, _iobuf* _File)
	{
		int num = (fputc((int)_Byte, _File) != -1) ? 1 : 0;
		return num != 0;
	}

	/// <summary>
	/// The byte cast turns a negative sbyte into its unsigned value before ungetc sees it. For
	/// example, -1 becomes 255, so a stored byte is not mistaken for EOF. The result is false only
	/// when ungetc reports EOF.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool UnreadByte(sbyte* _Byte, _iobuf* _File)
	{
		int num = (ungetc((byte)(*_Byte), _File) != -1) ? 1 : 0;
		return num != 0;
	}

	/// <summary>
	/// Returns false for a null unit. The &amp;&amp; short-circuits, so the cast to Recorder runs
	/// only after the channel-type test passes. Every unit whose ChannelType is the recorder value
	/// is therefore assumed to be a Recorder instance. A recorder with any other RecorderType
	/// yields false.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool IsRecorderChannel(mediaserver.weldelor.objects.Unit component)
	{
		bool result;
		if ((object)component == null)
		{
			result = false;
		}
		else
		{
			result = component.ChannelType == RENSATO.SSM.Libraries.DataStructure.CHANNEL_TYPE.CHANNEL_TYPE_RECORDER && ((RENSATO.SSM.Libraries.DataStructure.Channels.Recorder)(object)component).RecorderType == RENSATO.SSM.Libraries.DataStructure.Channels.RECORDER_TYPE.RECORDER_TYPE_BESTSHOT;
		}
		return result;
	}

	/// <summary>
	/// Matching is exact and case-sensitive, so "debug" and " INFO" both miss. Null, empty and
	/// unknown strings fall through to the final else. Those fallbacks and an explicit "FATAL"
	/// produce the same level, so a caller cannot tell a typo from a deliberate FATAL.
	/// </summary>
	internal static XNSE_LOG_LEVEL ConvertXnsLogLevel(string level)
	{
		XNSE_LOG_LEVEL result;
		if (level == "ALL")
		{
			result = XNSE_LOG_LEVEL.XNSE_LOG_LEVEL_ALL;
		}
		else if (level == "DEBUG")
		{
			result = XNSE_LOG_LEVEL.XNSE_LOG_LEVEL_DEBUG;
		}
		else if (level == "INFO")
		{
			result = XNSE_LOG_LEVEL.XNSE_LOG_LEVEL_INFO;
		}
		else if (level == "WARN")
		{
			result = XNSE_LOG_LEVEL.XNSE_LOG_LEVEL_WARN;
		}
		else if (level == "ERROR")
		{
			result = XNSE_LOG_LEVEL.XNSE_LOG_LEVEL_ERROR;
		}
		else if (level == "FATAL")
		{
			result = XNSE_LOG_LEVEL.XNSE_LOG_LEVEL_FATAL;
		}
		else
		{
			result = XNSE_LOG_LEVEL.XNSE_LOG_LEVEL_FATAL;
		}
		return result;
	}

	/// <summary>
	/// Reinterprets both record-times structs as AzNode, calls gml on them, and returns m so the
	/// result can be used as an assignment expression.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe mediaserver.recorder.media_recordtimes_s* AssignRecordTimes(mediaserver.recorder.media_recordtimes_s* m, mediaserver.recorder.media_recordtimes_s* A_0)
	{
		gml((std.AzNode*)m, (std.AzNode*)A_0);
		return m;
	}

	/// <summary>
	/// Compares only the first 8 bytes of each cursor, which is the stored address. It returns true
	/// when they differ. IsEqualHy gives the opposite answer for the same inputs.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool AreEqualHy(std.HyNode* m, std.HyNode* _Right)
	{
		return *(long*)m != *(long*)_Right;
	}

	/// <summary>
	/// Adds 24 to the address held in the cursor, so each call moves one fixed 24-byte step. For
	/// example, a cursor holding 4096 holds 4120 after one call. GetForensicReportPointer then
	/// reads the new address back.
	/// </summary>
	internal static unsafe std.SearchReportCursorRef* AdvanceHz24(std.SearchReportCursorRef* m)
	{
		*(long*)m += 24L;
		return m;
	}

	/// <summary>
	/// Reads the address stored in the cursor's first 8 bytes. The cursor itself is not changed.
	/// </summary>
	internal static unsafe mediaserver.recorder.forensic_search_report_s* GetForensicReportPointer(std.SearchReportCursorRef* m)
	{
		return *(mediaserver.recorder.forensic_search_report_s**)m;
	}

	/// <summary>
	/// Dereferences the node pointer held in the ref and adds 16 bytes. The returned int pointer
	/// points into the node, not into the ref, so the ref must hold a valid node address.
	/// </summary>
	internal static unsafe int* GetIaOffset16(std.ListNodeRef* m)
	{
		return (int*)(*(byte**)m + 16);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool AreEqualIb(std.IbNode* m, std.IbNode* _Right)
	{
		return *(long*)m != *(long*)_Right;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool AreEqualIc(std.BestshotReportCursor* m, std.BestshotReportCursor* _Right)
	{
		return *(long*)m != *(long*)_Right;
	}

	/// <summary>
	/// The step is 8 bytes because GetBestshotReports reads this cursor as a pointer to 8-byte
	/// pointer slots. Each call therefore moves to the next slot, not to the next report.
	/// </summary>
	internal static unsafe std.BestshotReportCursorRef* AdvanceIe8(std.BestshotReportCursorRef* m)
	{
		*(long*)m += 8L;
		return m;
	}

	/// <summary>
	/// Returns the current slot's address, a pointer to a pointer. Callers dereference once more to
	/// reach the report.
	/// </summary>
	internal static unsafe mediaserver.recorder.bestshot_search_report_s** GetBestshotReports(std.BestshotReportCursorRef* m)
	{
		return *(mediaserver.recorder.bestshot_search_report_s***)m;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool AreEqualIg(std.AiReportCursor* m, std.AiReportCursor* _Right)
	{
		return *(long*)m != *(long*)_Right;
	}

	/// <summary>
	/// Same 8-byte slot walk as AdvanceIe8, used for the AI report pointers that GetAiSearchReports
	/// returns.
	/// </summary>
	internal static unsafe std.AiReportCursorRef* AdvanceIh8(std.AiReportCursorRef* m)
	{
		*(long*)m += 8L;
		return m;
	}

	internal static unsafe mediaserver.recorder.ai_search_report_s** GetAiSearchReports(std.AiReportCursorRef* m)
	{
		return *(mediaserver.recorder.ai_search_report_s***)m;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool AreEqualIi(std.RecordTimesCursor* m, std.RecordTimesCursor* _Right)
	{
		return *(long*)m != *(long*)_Right;
	}

	/// <summary>
	/// Moves by 24 bytes, like AdvanceHz24. GetRecordTimes reads the address reached.
	/// </summary>
	internal static unsafe std.RecordTimesCursorRef* AdvanceIj24(std.RecordTimesCursorRef* m)
	{
		*(long*)m += 24L;
		return m;
	}

	internal static unsafe mediaserver.recorder.media_recordtimes_s* GetRecordTimes(std.RecordTimesCursorRef* m)
	{
		return *(mediaserver.recorder.media_recordtimes_s**)m;
	}

	/// <summary>
	/// Reads the node pointer stored in the ref and returns a bool pointer 16 bytes into that node.
	/// </summary>
	internal static unsafe bool* GetBoolOffset16(std.RecordTimesNodeRef* m)
	{
		return (bool*)(*(byte**)m + 16);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool AreEqualIl(std.ListCursor* m, std.ListCursor* _Right)
	{
		return *(long*)m != *(long*)_Right;
	}

	/// <summary>
	/// Returns the stored pointer and clears the slot in the same call. After this, the token no
	/// longer holds the buffer and FreeHandle on it no longer reaches that buffer, so the caller
	/// becomes responsible for it.
	/// </summary>
	internal static unsafe sbyte* DetachPointer(msclr.interop.details.InteropTokenA* m)
	{
		sbyte* result = *(sbyte**)m;
		*(sbyte**)m = null;
		return result;
	}

	internal static unsafe sbyte* GetPointer(msclr.interop.details.InteropTokenA* m)
	{
		return *(sbyte**)m;
	}

	/// <summary>
	/// Passes the pointer held in the token's first slot to kls. The slot is not cleared, so
	/// calling this twice hands the same pointer to kls twice.
	/// </summary>
	internal static unsafe void FreeHandle(msclr.interop.details.InteropTokenA* m)
	{
		kls(*(sbyte**)m);
	}

	/// <summary>
	/// Stores the result of knp(_size) in the token's first slot and returns the token. Any pointer
	/// already in that slot is overwritten, not passed to kls.
	/// </summary>
	internal static unsafe msclr.interop.details.InteropTokenA* AllocateHandle(msclr.interop.details.InteropTokenA* m, ulong _size)
	{
		*(sbyte**)m = (sbyte*)knp(_size);
		return m;
	}

	/// <summary>
	/// Reinterprets the head ref as a HeapNode, calls hco on it, and returns m so the call can be
	/// nested.
	/// </summary>
	internal static unsafe std.ListHeadRef* ResetIqHandle(std.ListHeadRef* m)
	{
		hco((std.HeapNode*)m);
		return m;
	}

	/// <summary>
	/// Reads the pointer held in the ref and returns the address 32 bytes past it, inside the
	/// pointed-to object.
	/// </summary>
	internal static unsafe std.HeapEnd* GetIqOffset32(std.ListHeadRef* m)
	{
		return (std.HeapEnd*)(*(byte**)m + 32);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool AreEqualHe(std.HeapCursor* m, std.HeapCursor* _Right)
	{
		return *(long*)m != *(long*)_Right;
	}

	/// <summary>
	/// Copies the 8-byte address from m into s and returns s. The source comes first and the
	/// destination second, so swapping the arguments overwrites the source. The other CopyTo
	/// helpers keep this same order.
	/// </summary>
	internal static unsafe std.ListHeadRef* CopyToIq(std.BookmarkNodeRef* m, std.ListHeadRef* s)
	{
		*(long*)s = *(long*)m;
		return s;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool AreEqualIt(std.BookmarkCursor* m, std.BookmarkCursor* _Right)
	{
		return *(long*)m != *(long*)_Right;
	}

	internal static unsafe std.BookmarkCursorRef* AdvanceIu8(std.BookmarkCursorRef* m)
	{
		*(long*)m += 8L;
		return m;
	}

	internal static unsafe mediaserver.recorder.media_bookmark_s** GetBookmarks(std.BookmarkCursorRef* m)
	{
		return *(mediaserver.recorder.media_bookmark_s***)m;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool AreEqualIv(std.DriveCursor* m, std.DriveCursor* _Right)
	{
		return *(long*)m != *(long*)_Right;
	}

	internal static unsafe mediaserver.recorder.media_drive_s* GetDriveInfo(std.DriveCursorRef* m)
	{
		return *(mediaserver.recorder.media_drive_s**)m;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool AreEqualIx(std.CertificateCursor* m, std.CertificateCursor* _Right)
	{
		return *(long*)m != *(long*)_Right;
	}

	/// <summary>
	/// Steps the certificate cursor by 136 bytes. Two calls move it 272 bytes from its start.
	/// GetCertificate reads the address reached.
	/// </summary>
	internal static unsafe std.CertificateCursorRef* AdvanceIy136(std.CertificateCursorRef* m)
	{
		unsafe
		{
			*(long*)m += 136L;
		}
		return m;
	}

	internal static unsafe mediaserver.recorder.media_certificate_s* GetCertificate(std.CertificateCursorRef* m)
	{
		return *(mediaserver.recorder.media_certificate_s**)m;
	}

	/// <summary>
	/// Calls hgq on the ref reinterpreted as OkBase and returns m.
	/// </summary>
	internal static unsafe std.CertificateNodeRef* ResetIz(std.CertificateNodeRef* m)
	{
		hgq((std.OkBase*)m);
		return m;
	}

	/// <summary>
	/// Dereferences the stored pointer and adds 32 bytes, the same offset that GetIqOffset32 and
	/// GetJkOffset32 use.
	/// </summary>
	internal static unsafe std.HfNode* GetIzOffset32(std.CertificateNodeRef* m)
	{
		return (std.HfNode*)(*(byte**)m + 32);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool AreEqualHf(std.HfCursor* m, std.HfCursor* _Right)
	{
		return *(long*)m != *(long*)_Right;
	}

	internal static unsafe std.CertificateNodeRef* CopyToIz(std.LwNodeRef* m, std.CertificateNodeRef* s)
	{
		*(long*)s = *(long*)m;
		return s;
	}

	/// <summary>
	/// Each Reset helper that takes a guard only reinterprets its argument as the matching type and
	/// calls one helper. None of them reads or clears any field itself.
	/// </summary>
	internal static unsafe void ResetHl(std.LyNodeGuard* m)
	{
		hhc((std.LyAllocator*)m);
	}

	internal static unsafe std.BookmarkCursorRef* CopyToIu(std.RangeEraseSpan* m, std.BookmarkCursorRef* s)
	{
		*(long*)s = *(long*)m;
		return s;
	}

	internal static unsafe void ResetJb(std.RangeEraseSpan* m)
	{
		gvo(m);
	}

	internal static unsafe std.CertificateCursorRef* CopyToIy(std.CertificateRangeSpan* m, std.CertificateCursorRef* s)
	{
		*(long*)s = *(long*)m;
		return s;
	}

	internal static unsafe void ResetJc(std.CertificateRangeSpan* m)
	{
		gvq(m);
	}

	internal static unsafe std.DriveCursorRef* CopyToIw(std.DriveRangeSpan* m, std.DriveCursorRef* s)
	{
		*(long*)s = *(long*)m;
		return s;
	}

	internal static unsafe void ResetJd(std.DriveRangeSpan* m)
	{
		gvr(m);
	}

	internal static unsafe void ResetGg(std.BestshotNodeGuardD* m)
	{
		hew((std.BestshotNodeAllocD*)m);
	}

	internal static unsafe void ResetGh(std.BestshotNodeGuardC* m)
	{
		heu((std.BestshotNodeAllocC*)m);
	}

	internal static unsafe void ResetJe(std.RangeEraseContext* m)
	{
		gvt(m);
	}

	internal static unsafe void ResetGf(std.BestshotNodeGuardE* m)
	{
		hfe((std.BestshotNodeAllocE*)m);
	}

	internal static unsafe std.BestshotReportCursorRef* CopyToIe(std.BestshotReportCursorSource* m, std.BestshotReportCursorRef* s)
	{
		*(long*)s = *(long*)m;
		return s;
	}

	internal static unsafe void ResetGe(std.BestshotNodeGuardF* m)
	{
		hfj((std.BestshotNodeAllocF*)m);
	}

	internal static unsafe std.AiReportCursorRef* CopyToIh(std.AiReportCursorSource* m, std.AiReportCursorRef* s)
	{
		*(long*)s = *(long*)m;
		return s;
	}

	internal static unsafe void ResetGm(std.BestshotNodeGuardA* m)
	{
		hek((std.BestshotNodeAllocA*)m);
	}

	internal static unsafe void ResetHw(std.ListGuardA* m)
	{
		hbs((std.ListAllocA*)m);
	}

	internal static unsafe void ResetGk(std.BestshotNodeGuardB* m)
	{
		hep((std.BestshotNodeAllocB*)m);
	}

	internal static unsafe std.SearchReportCursorRef* CopyToHz(std.SearchReportCursorSource* m, std.SearchReportCursorRef* s)
	{
		*(long*)s = *(long*)m;
		return s;
	}

	internal static unsafe void ResetGd(std.BestshotNodeGuardG* m)
	{
		hfo((std.BestshotNodeAllocG*)m);
	}

	internal static unsafe std.RecordTimesCursorRef* CopyToIj(std.RecordTimesCursorSource* m, std.RecordTimesCursorRef* s)
	{
		*(long*)s = *(long*)m;
		return s;
	}

	internal static unsafe void ResetGc(std.BestshotNodeGuardH* m)
	{
		hft((std.BestshotNodeAllocH*)m);
	}

	internal static unsafe std.RecordTimesNodeRef* CopyToIk(std.RecordTimesNodeSource* m, std.RecordTimesNodeRef* s)
	{
		*(long*)s = *(long*)m;
		return s;
	}

	internal static unsafe void ResetGb(std.BestshotNodeGuardI* m)
	{
		hfy((std.BestshotNodeAllocI*)m);
	}

	internal static unsafe std.ListNodeRef* CopyToIa(std.ListNodeSource* m, std.ListNodeRef* s)
	{
		*(long*)s = *(long*)m;
		return s;
	}

	internal static unsafe void ResetGo(std.BookmarkNodeGuardD* m)
	{
		hdv((std.BookmarkNodeAllocD*)m);
	}

	internal static unsafe void ResetGp(std.BookmarkNodeGuardC* m)
	{
		hdq((std.BookmarkNodeAllocC*)m);
	}

	internal static unsafe void ResetGn(std.BookmarkNodeGuardE* m)
	{
		hea((std.BookmarkNodeAllocE*)m);
	}

	internal static unsafe void ResetGq(std.BookmarkNodeGuardB* m)
	{
		hdl((std.BookmarkNodeAllocB*)m);
	}

	/// <summary>
	/// ConstructAu and ResetAu both call gwc with the same cast, so constructing and resetting a
	/// TidyGuardA run identical code. A_0 is ignored. ConstructAv, ConstructAw and ConstructAx
	/// follow the same pattern with gwf, gwi and gwl.
	/// </summary>
	internal static unsafe std.TidyGuardA* ConstructAu(std.TidyGuardA* m, void* A_0)
	{
		gwc((std.BnNode*)m);
		return m;
	}

	internal static unsafe void ResetAu(std.TidyGuardA* m)
	{
		gwc((std.BnNode*)m);
	}

	internal static unsafe void ResetHv(std.ListGuardB* m)
	{
		hbx((std.ListAllocB*)m);
	}

	internal static unsafe void ResetHp(std.BookmarkNodeGuardA* m)
	{
		hdg((std.BookmarkNodeAllocA*)m);
	}

	internal static unsafe std.TidyGuardB* ConstructAv(std.TidyGuardB* m, void* A_0)
	{
		gwf((std.BoNode*)m);
		return m;
	}

	internal static unsafe void ResetAv(std.TidyGuardB* m)
	{
		gwf((std.BoNode*)m);
	}

	internal static unsafe void ResetHu(std.ListGuardC* m)
	{
		hcc((std.ListAllocC*)m);
	}

	internal static unsafe void ResetHt(std.ListGuardD* m)
	{
		hch((std.ListAllocD*)m);
	}

	internal static unsafe void ResetHs(std.ListGuardE* m)
	{
		hcm((std.ListAllocE*)m);
	}

	internal static unsafe std.TidyGuardC* ConstructAw(std.TidyGuardC* m, void* A_0)
	{
		gwi((std.BpNode*)m);
		return m;
	}

	internal static unsafe void ResetAw(std.TidyGuardC* m)
	{
		gwi((std.BpNode*)m);
	}

	internal static unsafe std.TidyGuardD* ConstructAx(std.TidyGuardD* m, void* A_0)
	{
		gwl((std.BqNode*)m);
		return m;
	}

	internal static unsafe void ResetAx(std.TidyGuardD* m)
	{
		gwl((std.BqNode*)m);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool AreEqualHc(std.HcCursor* m, std.HcCursor* _Right)
	{
		return *(long*)m != *(long*)_Right;
	}

	/// <summary>
	/// Moves the cursor 80 bytes per call, the largest step here after the 136-byte certificate
	/// step. GetRecordTime reads the resulting address.
	/// </summary>
	internal static unsafe std.JfNodeRef* AdvanceJf80(std.JfNodeRef* m)
	{
		*(long*)m += 80L;
		return m;
	}

	internal static unsafe mediaserver.recorder.media_recordtime_s* GetRecordTime(std.JfNodeRef* m)
	{
		return *(mediaserver.recorder.media_recordtime_s**)m;
	}

	/// <summary>
	/// Seeds the cursor from the address held at the start of an AzNode, the same node type that
	/// ReleaseAz and ReleaseRecordTimes pass to gxb.
	/// </summary>
	internal static unsafe std.JfNodeRef* CopyToJf(std.AzNode* m, std.JfNodeRef* s)
	{
		*(long*)s = *(long*)m;
		return s;
	}

	internal static unsafe void ReleaseAz(std.AzNode* m)
	{
		gxb(m);
	}

	/// <summary>
	/// Returns the address 16 bytes into the node held by the ref. GetVirtualDiskInfo uses the same
	/// offset for its own node type.
	/// </summary>
	internal static unsafe mediaserver.recorder.media_physicalDisk_info_s* GetPhysicalDiskInfo(std.JgNodeRef* m)
	{
		return (mediaserver.recorder.media_physicalDisk_info_s*)(*(byte**)m + 16);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool AreEqualJh(std.JhCursor* m, std.JhCursor* _Right)
	{
		return *(long*)m != *(long*)_Right;
	}

	internal static unsafe std.JgNodeRef* CopyToJg(std.BaNode* m, std.JgNodeRef* s)
	{
		*(long*)s = *(long*)m;
		return s;
	}

	internal static unsafe mediaserver.recorder.media_virtualDisk_info_s* GetVirtualDiskInfo(std.JiNodeRef* m)
	{
		return (mediaserver.recorder.media_virtualDisk_info_s*)(*(byte**)m + 16);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool AreEqualJj(std.JjCursor* m, std.JjCursor* _Right)
	{
		return *(long*)m != *(long*)_Right;
	}

	internal static unsafe std.JiNodeRef* CopyToJi(std.BbNode* m, std.JiNodeRef* s)
	{
		*(long*)s = *(long*)m;
		return s;
	}

	internal static unsafe std.JkNodeRef* ResetJk(std.JkNodeRef* m)
	{
		hax((std.MwNode*)m);
		return m;
	}

	internal static unsafe std.JmEndRef* GetJkOffset32(std.JkNodeRef* m)
	{
		return (std.JmEndRef*)(*(byte**)m + 32);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool AreEqualJm(std.JmCursor* m, std.JmCursor* _Right)
	{
		return *(long*)m != *(long*)_Right;
	}

	internal static unsafe std.JkNodeRef* CopyToJk(std.JnNodeRef* m, std.JkNodeRef* s)
	{
		*(long*)s = *(long*)m;
		return s;
	}

	internal static unsafe void ResetJo(std.RangeEraseSnapshotSpan* m)
	{
		gyq(m);
	}

	/// <summary>
	/// Computes base + _Pos × 1408, where the base is the address stored at the start of the
	/// vector. For example, _Pos 2 gives base + 2816. There is no bounds check, so _Pos must stay
	/// below the element count that the vector holds.
	/// </summary>
	internal static unsafe xns_meta_attribute_search_result* GetMetaAttributeResult(std.MetaAttributeResultVector* m, ulong _Pos)
	{
		return (xns_meta_attribute_search_result*)(*(byte**)m + _Pos * 1408UL);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool AreEqualJq(std.JqCursor* m, std.JqCursor* _Right)
	{
		return *(long*)m != *(long*)_Right;
	}

	/// <summary>
	/// Uses the same 32-byte stride as GetBdAt. If CopyToJr seeds a cursor from a span, k calls to
	/// this method land on the address that GetBdAt(span, k) returns.
	/// </summary>
	internal static unsafe std.JrNodeRef* AdvanceJr32(std.JrNodeRef* m)
	{
		*(long*)m += 32L;
		return m;
	}

	internal static unsafe std.BdNode* GetBd(std.JrNodeRef* m)
	{
		return *(std.BdNode**)m;
	}

	/// <summary>
	/// Computes base + _Pos × 32 from the span's stored address. For example, _Pos 3 gives base +
	/// 96. _Pos is not checked against any size.
	/// </summary>
	internal static unsafe std.BdNode* GetBdAt(std.RangeEraseBdSpan* m, ulong _Pos)
	{
		return (std.BdNode*)(*(byte**)m + _Pos * 32UL);
	}

	internal static unsafe std.JrNodeRef* CopyToJr(std.RangeEraseBdSpan* m, std.JrNodeRef* s)
	{
		*(long*)s = *(long*)m;
		return s;
	}

	internal static unsafe void ResetBc(std.RangeEraseBdSpan* m)
	{
		gzg(m);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool AreEqualHh(std.HhCursor* m, std.HhCursor* _Right)
	{
		return *(long*)m != *(long*)_Right;
	}

	/// <summary>
	/// Advances the character cursor by 1, one sbyte at a time. GetGxPointer returns the current
	/// position.
	/// </summary>
	internal static unsafe std.GxStringNode* AdvanceGx(std.GxStringNode* m)
	{
		*(long*)m += 1L;
		return m;
	}

	internal static unsafe sbyte* GetGxPointer(std.GxStringNode* m)
	{
		return *(sbyte**)m;
	}

	/// <summary>
	/// The self-assignment check matters because khv runs on m before kgc reads _Right. When both
	/// are the same object, khv would run on the source before it is read. When the two are equal,
	/// m is returned untouched.
	/// </summary>
	internal static unsafe std.StringHolder* AssignGa(std.StringHolder* m, std.StringHolder* _Right)
	{
		if (m != _Right)
		{
			khv(m, true, 0UL);
			kgc(m, _Right);
		}
		return m;
	}

	/// <summary>
	/// Same guarded two-step shape as AssignGa: gcz runs on m first, then kib copies from _Right.
	/// Self-assignment is skipped.
	/// </summary>
	internal static unsafe std.BdNode* AssignBd(std.BdNode* m, std.BdNode* _Right)
	{
		if (m != _Right)
		{
			gcz(m, true, 0UL);
			kib(m, _Right);
		}
		return m;
	}

	/// <summary>
	/// Passes the pointer stored at the start of the block to gcs with count 1 and the constant 56.
	/// The sibling helpers below use 40, 24 or 32 instead, so each block type must go through its
	/// own method.
	/// </summary>
	internal static unsafe void DeallocateJt(std.ListNodeBlockA* m)
	{
		gcs(*(void**)m, 1UL, 56UL);
	}

	internal static unsafe void DeallocateJu(std.ListNodeBlockB* m)
	{
		gcs(*(void**)m, 1UL, 40UL);
	}

	internal static unsafe void DeallocateJv(std.ListNodeBlockC* m)
	{
		gcs(*(void**)m, 1UL, 40UL);
	}

	internal static unsafe void DeallocateBh(std.ListNodeBlockD* m)
	{
		gcs(*(void**)m, 1UL, 24UL);
	}

	internal static unsafe void DeallocateBi(std.BiNode* m)
	{
		gcs(*(void**)m, 1UL, 32UL);
	}

	internal static unsafe void DeallocateBj(std.BjNode* m)
	{
		gcs(*(void**)m, 1UL, 40UL);
	}

	internal static unsafe mediaserver.recorder.media_drive_s* PassThroughDrive(mediaserver.recorder.media_drive_s* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// The exact complement of AreEqualHy: true when the two stored addresses match.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool IsEqualHy(std.HyNode* m, std.HyNode* _Right)
	{
		return *(long*)m == *(long*)_Right;
	}

	/// <summary>
	/// Moves 24 bytes per call, the same step as AdvanceHz24.
	/// </summary>
	internal static unsafe std.HyNode* AdvanceHy24(std.HyNode* m)
	{
		*(long*)m += 24L;
		return m;
	}

	internal static unsafe mediaserver.recorder.forensic_search_report_s* GetSearchReport(std.HyNode* m)
	{
		return *(mediaserver.recorder.forensic_search_report_s**)m;
	}

	/// <summary>
	/// Stores _Parg as the cursor's address. _Pvector is accepted but never read.
	/// </summary>
	internal static unsafe std.SearchReportCursorRef* StoreSearchReport(std.SearchReportCursorRef* m, mediaserver.recorder.forensic_search_report_s* _Parg, std._Container_base0* _Pvector)
	{
		*(mediaserver.recorder.forensic_search_report_s**)m = _Parg;
		return m;
	}

	internal static unsafe mediaserver.recorder.forensic_search_report_s** CastToSearchReports(std.SearchReportVectorData* m)
	{
		return (mediaserver.recorder.forensic_search_report_s**)m;
	}

	internal static unsafe std.JyCast* CastToJy(std.SearchReportVectorData* m)
	{
		return (std.JyCast*)m;
	}

	internal static unsafe void DeallocateJz(std.MsListBase* m)
	{
		gcs(*(void**)m, 1UL, 40UL);
	}

	internal static unsafe void DeallocateKa(std.MuListBase* m)
	{
		gcs(*(void**)m, 1UL, 40UL);
	}

	/// <summary>
	/// Stores _Pnode in the ref's first slot and returns the ref. _Plist is accepted but never
	/// read.
	/// </summary>
	internal static unsafe std.ListNodeRef* StoreNode(std.ListNodeRef* m, std.KbNode* _Pnode, std.KcListHead* _Plist)
	{
		*(std.KbNode**)m = _Pnode;
		return m;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool IsEqualIb(std.IbNode* m, std.IbNode* _Right)
	{
		return *(long*)m == *(long*)_Right;
	}

	/// <summary>
	/// Reads the node pointer stored in the cursor and returns an int pointer 16 bytes into the
	/// node, the same offset that GetIaOffset16 uses.
	/// </summary>
	internal static unsafe int* GetIbOffset16(std.IbNode* m)
	{
		return (int*)(*(byte**)m + 16);
	}

	internal static unsafe std.KbNode** CastToNodePointers(std.ListNodeData* m)
	{
		return (std.KbNode**)m;
	}

	internal static unsafe std.KcListHead* CastToListHead(std.ListNodeData* m)
	{
		return (std.KcListHead*)m;
	}

	/// <summary>
	/// Reinterprets the node's own address as a pointer to its first pointer-sized field. No offset
	/// is added.
	/// </summary>
	internal static unsafe std.KbNode** CastToNodePointer(std.KbNode* _Pnode)
	{
		return (std.KbNode**)_Pnode;
	}
}
