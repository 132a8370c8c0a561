/*
 * Wraps a native tuner engine object that lives in unmanaged memory. The constructor allocates and
 * builds it, most public methods pass its pointer to a native routine and return the result, and a
 * few read handles directly out of it at fixed byte offsets. The notification handlers take native
 * records by pointer and copy each field at its fixed offset into a new managed object, turning
 * string pointers into managed strings. Each handler then passes that object to the matching host
 * delegate. Enum values cross the boundary by plain casts, except device type, which is mapped
 * case by case. Dispose frees any allocated GCHandles and then deletes the native object, so no
 * method may run afterwards.
 */
using System;
using System.Runtime.InteropServices;

namespace NS_ManagedEagleDTV;

/// <summary>
/// GetCurrInstalledProduct fills this: the caller passes an instance in and reads dtDevType back.
/// </summary>
public class M_struct_DeviceInfo
{
    public M_DeviceType dtDevType;
}

public class M_struct_ServiceID
{
    public int iServiceID;

    public int iAudioPID;

    public int iVideoPID;
}

/// <summary>
/// The members are listed out of numeric order, but together they cover 0 to 10 with no gaps.
/// </summary>
public enum M_EglStatus
{
    M_eglstRun = 2,
    M_eglstReceiving = 7,
    M_eglstPause = 4,
    M_eglstBrowsing = 10,
    M_eglstPlay = 6,
    M_eglstBusy = 5,
    M_eglstNotReady = 0,
    M_eglstStop = 3,
    M_eglstSeeking = 9,
    M_eglstRecording = 8,
    M_eglstReady = 1
}

/// <summary>
/// Numbered from 0 with no gaps; digit keys start at 4, so digit n is 4 + n, for example
/// M_eglKeyNum7 is 11.
/// </summary>
public enum M_EglKeyType
{
    M_eglKeyUp = 0,
    M_eglKeyDown = 1,
    M_eglKeyLeft = 2,
    M_eglKeyRight = 3,
    M_eglKeyNum0 = 4,
    M_eglKeyNum1 = 5,
    M_eglKeyNum2 = 6,
    M_eglKeyNum3 = 7,
    M_eglKeyNum4 = 8,
    M_eglKeyNum5 = 9,
    M_eglKeyNum6 = 10,
    M_eglKeyNum7 = 11,
    M_eglKeyNum8 = 12,
    M_eglKeyNum9 = 13,
    M_eglKeyStar = 14,
    M_eglKeyPound = 15,
    M_eglKeyEnter = 16,
    M_eglKeyBack = 17
}

public enum M_EglDeviceMode
{
    M_egldevNone = 0,
    M_egldevTuner = 1,
    M_egldevFile = 2,
    M_egldevNetwork = 3
}

/// <summary>
/// LoadBML casts this value straight to the native profile type, so each number here has to match
/// the native enum.
/// </summary>
public enum M_EglProfileType
{
    M_eglProfNone = 0,
    M_eglProfA = 1,
    M_eglProfC = 2,
    M_eglProfP2 = 3
}

public class M_struct_EventData
{
    public int iEvent;

    public int iParam1;

    public int iParam2;
}

/// <summary>
/// UpdateSDTNotificationHandler builds this from a native record; the three strings are managed
/// copies and are null when the native pointer was zero.
/// </summary>
public class M_SDTChannelInfo
{
    public int iRemokonChnNum;

    public int iFreqChnNum;

    public string name;

    public string provider;

    public int type;

    public string serviceIds;
}

public class M_EPGAudioInfo
{
    public short sComponentType;

    public short sComponentTag;

    public bool bHasMultiLang;

    public bool bIsLang1Main;

    public short sQualityIndicator;

    public int iSamplingRate;

    public string szLang1Name;

    public string szLang2Name;

    public string szText;
}

/// <summary>
/// UpdateEITNotificationHandler builds this; iNumAudioItem always equals AudioInfoList.Length
/// because both come from the same native count.
/// </summary>
public class M_EPGEventInfo
{
    public int id;

    public int iRemokonChn;

    public int iFreqChn;

    public int iServiceID;

    /// <summary>
    /// Six shorts copied in order from the native record.
    /// </summary>
    public short[] startTime;

    /// <summary>
    /// Three shorts copied in order from the native record.
    /// </summary>
    public short[] duration;

    public string title;

    public string subtitle;

    public string text;

    public int iNumAudioItem;

    public M_EPGAudioInfo[] AudioInfoList;
}

/// <summary>
/// UpdatePMTESNotificationHandler builds this; sContCount and sComponentTag come from single
/// unsigned bytes, so they stay within 0 to 255.
/// </summary>
public class M_PMT_ESEventInfo
{
    public int iServiceID;

    public int iTSID;

    public int iPID;

    public int iCopyGenStatus;

    public M_PIDType ptPIDType;

    public short sContCount;

    public short sComponentTag;

    public M_StreamType stStreamType;
}

/// <summary>
/// UpdateNITSLNotificationHandler builds this; bIs3Seg is true for any nonzero native word, not
/// only 1.
/// </summary>
public class M_NIT_ServiceInfo
{
    public bool bIs3Seg;

    public int iRemokonChnNum;

    public int iFreqChn;

    public int iTSID;

    public int iServiceID;

    public int iServiceType;

    public string szProviderName;

    public string szServiceName;
}

/// <summary>
/// Field order and widths follow the Win32 WAVEFORMATEX layout.
/// </summary>
public class M_struct_WAVEFORMATEX
{
    public ushort usFormatTag;

    public ushort usChannels;

    public uint uiSamplesPerSec;

    public uint uiAvgBytesPerSec;

    public ushort usBlockAlign;

    public ushort usBitsPerSample;

    public ushort cbSize;
}

public class M_struct_VIDEORECT
{
    public int iX;

    public int iY;

    public int iCX;

    public int iCY;
}

/// <summary>
/// LoadEagleDTVDev casts the native int straight to this type, so a native code outside these
/// values arrives as an unnamed enum value rather than as an error.
/// </summary>
public enum M_Load_EagleDTV_Status
{
    LOAD_EGL_OK = 0,
    LOAD_EGL_E_UNKNOWN = 1,
    LOAD_EGL_E_LOAD_LIB_FAIL = 4096,
    LOAD_EGL_E_INSTANTIATE_FAIL = 4097,
    LOAD_EGL_E_NO_AUDDEV_RNDR = 4098,
    LOAD_EGL_E_USB_AUDDEV_RNDR = 4099,
    LOAD_EGL_E_IS_DESKTOP = 4100
}

/// <summary>
/// The PMT handler casts a native int into this type without a check, so the numbering has to match
/// the native table.
/// </summary>
public enum M_PIDType
{
    M_PT_Unknown = 0,
    M_PT_NULL = 1,
    M_PT_Video = 2,
    M_PT_Audio = 3,
    M_PT_SubTitle = 4,
    M_PT_PCR = 5,
    M_PT_Private = 6,
    M_PT_Section = 7,
    M_PT_PAT = 8,
    M_PT_PMT = 9,
    M_PT_CAT = 10,
    M_PT_ECM = 11,
    M_PT_EMM = 12,
    M_PT_NIT = 13,
    M_PT_SDT = 14,
    M_PT_BAT = 15,
    M_PT_EIT = 16,
    M_PT_RST = 17,
    M_PT_TDT = 18,
    M_PT_TOT = 19,
    M_PT_DCT = 20,
    M_PT_DLT = 21,
    M_PT_DIT = 22,
    M_PT_SIT = 23,
    M_PT_LIT = 24,
    M_PT_ERT = 25,
    M_PT_ITT = 26,
    M_PT_PCAT = 27,
    M_PT_SDTT = 28,
    M_PT_BIT = 29,
    M_PT_NBIT = 30,
    M_PT_LDT = 31,
    M_PT_CDT = 32,
    M_PT_AIT = 33,
    M_PT_DSMCC = 34
}

/// <summary>
/// The PMT handler casts the native int at offset 24 into this type unchecked; numbering runs 0 to
/// 27 and then jumps to 127.
/// </summary>
public enum M_StreamType
{
    M_ST_Undefine = 0,
    M_ST_MPEGVideo = 1,
    M_ST_H262Video = 2,
    M_ST_MPEG1Audio = 3,
    M_ST_MPEG2Audio = 4,
    M_ST_Section = 5,
    M_ST_PESPacket = 6,
    M_ST_MHEG = 7,
    M_ST_H2220DSMCC = 8,
    M_ST_H2221 = 9,
    M_ST_DSMCCA = 10,
    M_ST_DSMCCB = 11,
    M_ST_DSMCCC = 12,
    M_ST_DSMCCD = 13,
    M_ST_Auxiliary = 14,
    M_ST_AAC = 15,
    M_ST_MPEG4Video = 16,
    M_ST_MPEG4Audio = 17,
    M_ST_MPEG4SL = 18,
    M_ST_MPEG4SecSL = 19,
    M_ST_MPEG2Download = 20,
    M_ST_PESMeta = 21,
    M_ST_SECMeta = 22,
    M_ST_DCCMeta = 23,
    M_ST_OCCMeta = 24,
    M_ST_DLMeta = 25,
    M_ST_IPMP = 26,
    M_ST_H264Video = 27,
    M_ST_IPMPTBD = 127
}

/// <summary>
/// These numbers are independent of the native product values, because GetCurrInstalledProduct maps
/// each case by hand.
/// </summary>
public enum M_DeviceType
{
    M_DEV_TYPE_UNKNOWN = 0,
    M_DEV_TYPE_ESTIMA_1D = 4096,
    M_DEV_TYPE_ESTIMA_1DE = 8192,
    M_DEV_TYPE_ESTIMA_1DR = 8208,
    M_DEV_TYPE_ESTIMA_1DEL = 8224,
    M_DEV_TYPE_ESTIMA_TBS = 8240,
    M_DEV_TYPE_FSEG_LEGEND = 12288
}

/// <summary>
/// Only the first member is numbered explicitly, and each later one is one more than the previous.
/// So M_EDT_TDT is 32783 and M_EDT_SHOWBOOKMARKLIST is 32805, and inserting a member shifts every
/// value after it.
/// </summary>
public enum M_EventDataType
{
    M_EDT_SETSERVICEID = 32769,
    M_EDT_SETVIDEOPID,
    M_EDT_SETAUDIOPID,
    M_EDT_CHANGEAUDIOINFO,
    M_EDT_CHANGEVIDEOINFO,
    M_EDT_EVENTDOWNLOADED,
    M_EDT_BMLDOWNLOADED,
    M_EDT_SERVICEDOWNLOADED,
    M_EDT_RESTATRTAUDIO,
    M_EDT_EOF,
    M_EDT_UPDATEPMT,
    M_EDT_UPDATENIT,
    M_EDT_UPDATESDT,
    M_EDT_UPDATEEIT,
    M_EDT_TDT,
    M_EDT_REMOCON,
    M_EDT_BML_ERROR,
    M_EDT_BML_CHECKPERMISSION,
    M_EDT_BML_DOWNLOADINFO,
    M_EDT_REQUIRED_RESTART,
    M_EDT_BML_DATAEVENTCHANGED,
    M_EDT_BML_MODULEUPDATED,
    M_EDT_BML_EVENTMESSAGEFIRED,
    M_EDT_CAPTURE,
    M_EDT_CLOSEAPP,
    M_EDT_PLAYAV,
    M_EDT_PLAYROMSOUND,
    M_EDT_URL,
    M_EDT_BASEURI,
    M_EDT_AUDIOMAX,
    M_EDT_AUDIOMIN,
    M_EDT_UPDATEPAT,
    M_EDT_SETDATAPID,
    M_EDT_SETSUBTITLEPID,
    M_EDT_CHANGEVIDEOSIZE,
    M_EDT_UPDATEBOOKMARK,
    M_EDT_SHOWBOOKMARKLIST
}

/// <summary>
/// Notifications come in pairs. The plain delegate receives managed objects and is the form the
/// host supplies, while the N form takes the raw native record and matches the private handler of
/// the same name. The Cdecl attribute fixes the calling convention used when a delegate is turned
/// into a native function pointer.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void UpdateSDTNotification(M_SDTChannelInfo ChnInfo);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public unsafe delegate void UpdateSDTNotificationN(tagEPGChannelInfo* pChnInfo);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void UpdateEITNotification(M_EPGEventInfo EventInfo);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public unsafe delegate void UpdateEITNotificationN(tagEPGEventInfo* pEventInfo);

/// <summary>
/// Both time forms carry the same six ints, so the handler only forwards them.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void UpdateTDTNotification(int iYear, int iMonth, int iDay, int iHour, int iMin, int iSec);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void UpdateTDTNotificationN(int iYear, int iMonth, int iDay, int iHour, int iMin, int iSec);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void UpdatePMTESNotification(M_PMT_ESEventInfo PMTESInfo);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public unsafe delegate void UpdatePMTESNotificationN(UM_struct_PMT_ESEventInfo_TAG* PMTESInfo);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void UpdateNITSLNotification(M_NIT_ServiceInfo NITSLInfo);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public unsafe delegate void UpdateNITSLNotificationN(UM_struct_NIT_ServiceInfo_TAG* NITSLInfo);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void UpdateFileNotification(int iType);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void UpdateFileNotificationN(int iType);

public class ManagedEagleDTV : IDisposable
{
    /// <summary>
    /// This instance owns the pointer: the constructor creates it and teardown deletes it. It is
    /// null only when the native allocation returned null.
    /// </summary>
    private unsafe UnmanagedEagleDTV* m_pUMEagleDTV;

    /// <summary>
    /// Host callbacks that the handlers invoke with the converted managed objects.
    /// </summary>
    private UpdateSDTNotification m_UpdateSDTNotificationApp;

    private UpdateSDTNotificationN m_UpdateSDTNotificationAsm;

    private UpdateEITNotification m_UpdateEITNotificationApp;

    private UpdateEITNotificationN m_UpdateEITNotificationAsm;

    private UpdateTDTNotification m_UpdateTDTNotificationApp;

    private UpdateTDTNotificationN m_UpdateTDTNotificationAsm;

    private UpdatePMTESNotification m_UpdatePMTESNotificationApp;

    private UpdatePMTESNotificationN m_UpdatePMTESNotificationAsm;

    private UpdateNITSLNotification m_UpdateNITSLNotificationApp;

    private UpdateNITSLNotificationN m_UpdateNITSLNotificationAsm;

    private UpdateFileNotification m_UpdateFileNotificationApp;

    private UpdateFileNotificationN m_UpdateFileNotificationAsm;

    /// <summary>
    /// Teardown checks IsAllocated before calling Free, because freeing a handle that was never
    /// allocated throws InvalidOperationException.
    /// </summary>
    private GCHandle m_gchSDT;

    private GCHandle m_gchEIT;

    private GCHandle m_gchTDT;

    private GCHandle m_gchPMTES;

    private GCHandle m_gchNITSL;

    private GCHandle m_gchFile;

    /// <summary>
    /// Queries the native product on every read and returns the mapped type; nothing is cached.
    /// </summary>
    public M_DeviceType Prop_DeviceType
    {
        get
        {
            M_struct_DeviceInfo deviceInfo = new M_struct_DeviceInfo();
            GetCurrInstalledProduct(deviceInfo);
            return deviceInfo.dtDevType;
        }
    }

    /// <summary>
    /// Allocates a fixed 68276-byte block for the native object and hands it to a native routine,
    /// whose returned pointer is the one kept.
    /// </summary>
    public unsafe ManagedEagleDTV()
    {
        UnmanagedEagleDTV* memory = (UnmanagedEagleDTV*)Module1.@new(68276u);
        // The flag stays false only if that call throws; the finally block then deletes the raw
        // block so it does not leak, and the exception still propagates.
        bool constructed = false;
        UnmanagedEagleDTV* pUMEagleDTV;
        try
        {
            if (memory != null)
            {
                pUMEagleDTV = Module1.ue(memory);
            }
            else
            {
                // A failed allocation leaves the stored pointer null, and the teardown methods
                // then skip the delete.
                pUMEagleDTV = null;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                Module1.delete(memory);
            }
        }
        m_pUMEagleDTV = pUMEagleDTV;
    }

    /// <summary>
    /// Runs from Dispose(false): frees each allocated GCHandle, then deletes the native object if
    /// the pointer is set and clears the pointer, so a second teardown deletes nothing.
    /// </summary>
    private unsafe void FinalizeInstance()
    {
        if (m_gchSDT.IsAllocated)
        {
            m_gchSDT.Free();
        }
        if (m_gchEIT.IsAllocated)
        {
            m_gchEIT.Free();
        }
        if (m_gchTDT.IsAllocated)
        {
            m_gchTDT.Free();
        }
        if (m_gchPMTES.IsAllocated)
        {
            m_gchPMTES.Free();
        }
        if (m_gchNITSL.IsAllocated)
        {
            m_gchNITSL.Free();
        }
        if (m_gchFile.IsAllocated)
        {
            m_gchFile.Free();
        }
        if (m_pUMEagleDTV != null)
        {
            Module1.delete(m_pUMEagleDTV);
            m_pUMEagleDTV = null;
        }
    }

    /// <summary>
    /// Runs from Dispose(true) and does the same work as FinalizeInstance, with handles freed
    /// before the native object is deleted.
    /// </summary>
    private unsafe void DestroyInstance()
    {
        if (m_gchSDT.IsAllocated)
        {
            m_gchSDT.Free();
        }
        if (m_gchEIT.IsAllocated)
        {
            m_gchEIT.Free();
        }
        if (m_gchTDT.IsAllocated)
        {
            m_gchTDT.Free();
        }
        if (m_gchPMTES.IsAllocated)
        {
            m_gchPMTES.Free();
        }
        if (m_gchNITSL.IsAllocated)
        {
            m_gchNITSL.Free();
        }
        if (m_gchFile.IsAllocated)
        {
            m_gchFile.Free();
        }
        if (m_pUMEagleDTV != null)
        {
            Module1.delete(m_pUMEagleDTV);
            m_pUMEagleDTV = null;
        }
    }

    /// <summary>
    /// Reads a handle stored in the native object at byte offset 68272 and releases the semaphore
    /// once, with count 1 and no previous count requested. A zero handle means none exists, so
    /// nothing is signalled.
    /// </summary>
    public unsafe void StopMonitorDirectoryChanges()
    {
        uint semaphore = *(uint*)((byte*)m_pUMEagleDTV + 68272);
        if (semaphore != 0)
        {
            Module1.ReleaseSemaphore(semaphore, 1, 0);
        }
    }

    /// <summary>
    /// Overwrites devinfo.dtDevType. The explicit none case and any product value not listed both
    /// map to M_DEV_TYPE_UNKNOWN, so the result is always a named device type.
    /// </summary>
    public void GetCurrInstalledProduct(M_struct_DeviceInfo devinfo)
    {
        switch (Module1.EagleGetProduct())
        {
            case EglProduct.efzCURR_INSTL_TYPE_NONE:
                devinfo.dtDevType = M_DeviceType.M_DEV_TYPE_UNKNOWN;
                break;
            case EglProduct.efzCURR_INSTL_TYPE_ESTIMA_1D:
                devinfo.dtDevType = M_DeviceType.M_DEV_TYPE_ESTIMA_1D;
                break;
            case EglProduct.efzCURR_INSTL_TYPE_ESTIMA_1DE:
                devinfo.dtDevType = M_DeviceType.M_DEV_TYPE_ESTIMA_1DE;
                break;
            case EglProduct.efzCURR_INSTL_TYPE_ESTIMA_TBS:
                devinfo.dtDevType = M_DeviceType.M_DEV_TYPE_ESTIMA_TBS;
                break;
            case EglProduct.efzCURR_INSTL_TYPE_ESTIMA_1DR:
                devinfo.dtDevType = M_DeviceType.M_DEV_TYPE_ESTIMA_1DR;
                break;
            case EglProduct.efzCURR_INSTL_TYPE_ESTIMA_1DEL:
                devinfo.dtDevType = M_DeviceType.M_DEV_TYPE_ESTIMA_1DEL;
                break;
            case EglProduct.efzCURR_INSTL_TYPE_FSEGLEGEND:
                devinfo.dtDevType = M_DeviceType.M_DEV_TYPE_FSEG_LEGEND;
                break;
            default:
                devinfo.dtDevType = M_DeviceType.M_DEV_TYPE_UNKNOWN;
                break;
        }
    }

    /// <summary>
    /// Returns the native result unchanged, with no status mapping.
    /// </summary>
    public unsafe int LoadEagleDTVLib()
    {
        return Module1.uz(m_pUMEagleDTV);
    }

    /// <summary>
    /// The window handle goes across as a raw HWND; the native int result is cast to the load
    /// status, where LOAD_EGL_OK is 0.
    /// </summary>
    public unsafe M_Load_EagleDTV_Status LoadEagleDTVDev(IntPtr ctrlhndl)
    {
        return (M_Load_EagleDTV_Status)Module1.va(m_pUMEagleDTV, (HWND__*)ctrlhndl.ToPointer());
    }

    public unsafe void UnloadEagleDTV()
    {
        UnmanagedEagleDTV* ptr = m_pUMEagleDTV;
        // Unloads only when the word at offset 24 is nonzero; zeroing that same word at the end
        // makes a second call a no-op.
        if (*(int*)((byte*)ptr + 24) != 0)
        {
            // The engine release comes first, using the object's first word, and the two library
            // frees follow, so the release runs while the library code is still loaded.
            Module1.ReleaseEagleDTV(*(int*)ptr);
            Module1.FreeLibrary(*(int*)((byte*)ptr + 24));
            Module1.FreeLibrary(*(int*)((byte*)ptr + 28));
            *(int*)((byte*)ptr + 460) = 0;
            *(int*)((byte*)ptr + 24) = 0;
        }
    }

    public unsafe int LoadBML(IntPtr AppInst, IntPtr ctrlhndl, M_EglProfileType profile)
    {
        // Application instance, window handle and profile pass straight through, and the native
        // int comes back unchanged.
        return Module1.uu(m_pUMEagleDTV, (HINSTANCE__*)AppInst.ToPointer(), (HWND__*)ctrlhndl.ToPointer(), (EglProfileType)profile);
    }

    /// <summary>
    /// Reads a window handle at offset 36 of the native object. When it is nonzero, InvalidateRect
    /// with a null rectangle and erase flag 1 marks the whole client area for repaint with
    /// background erase; zero means no window, so nothing happens.
    /// </summary>
    public unsafe void RefreshBMLWnd()
    {
        uint bmlWnd = *(uint*)((byte*)m_pUMEagleDTV + 36);
        if (bmlWnd != 0)
        {
            Module1.InvalidateRect(bmlWnd, 0, 1);
        }
    }

    /// <summary>
    /// The bool crosses as a single byte in both directions; the weekly flag is sent as 1 or 0, and
    /// any nonzero native result becomes true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool AddSchedule(int iMin, int iHour, int iDay, int iMon, int iYrs, int iDurMin, [MarshalAs(UnmanagedType.U1)] bool bWeekly)
    {
        return Module1.ur(m_pUMEagleDTV, iMin, iHour, iDay, iMon, iYrs, iDurMin, bWeekly ? 1 : 0) != 0;
    }

    public unsafe int RunUVMeter()
    {
        return Module1.vf(m_pUMEagleDTV);
    }

    public unsafe int StopUVMeter()
    {
        return Module1.vg(m_pUMEagleDTV);
    }

    /// <summary>
    /// The window handle is converted to a raw HWND, and the native int is returned unchanged.
    /// </summary>
    public unsafe int InitSubTitle(IntPtr ctrlhndl)
    {
        return Module1.vi(m_pUMEagleDTV, (HWND__*)ctrlhndl.ToPointer());
    }

    public unsafe int RepositionSubTitle()
    {
        return Module1.vl(m_pUMEagleDTV);
    }

    /// <summary>
    /// Collapses the native result to two values: 0 when the call returned 0, and otherwise the
    /// fixed code -2147467259. For example, a native 3 and a native -1 both come back as
    /// -2147467259.
    /// </summary>
    public unsafe int UpdateTDT()
    {
        int result;
        if (Module1.wa(m_pUMEagleDTV) == 0)
        {
            result = 0;
        }
        else
        {
            result = -2147467259;
        }
        return result;
    }

    /// <summary>
    /// Applies the same two-value mapping as UpdateTDT to the SDT refresh call.
    /// </summary>
    public unsafe int ForceUpdateSDT()
    {
        int result;
        if (Module1.vv(m_pUMEagleDTV) == 0)
        {
            result = 0;
        }
        else
        {
            result = -2147467259;
        }
        return result;
    }

    /// <summary>
    /// Applies the same two-value mapping as UpdateTDT to the EIT refresh call.
    /// </summary>
    public unsafe int ForceUpdateEIT()
    {
        int result;
        if (Module1.vy(m_pUMEagleDTV) == 0)
        {
            result = 0;
        }
        else
        {
            result = -2147467259;
        }
        return result;
    }

    public unsafe int Stop()
    {
        return Module1.xc(m_pUMEagleDTV);
    }

    /// <summary>
    /// Passes iMessage through unchanged and returns the native int.
    /// </summary>
    public unsafe int NotifyBMLDownloaded(uint iMessage)
    {
        return Module1.xu(m_pUMEagleDTV, iMessage);
    }

    /// <summary>
    /// Keeps the host's delegate, which the handler of the same name calls, and hands the native side
    /// a function pointer to that handler; the GCHandle keeps the handler's delegate alive until
    /// teardown frees it. The other Set*Notification methods do the same for their notifications.
    /// </summary>
    public unsafe void SetUpdateSDTNotification(UpdateSDTNotification notification)
    {
        m_UpdateSDTNotificationApp = notification;
        m_UpdateSDTNotificationAsm = new UpdateSDTNotificationN(UpdateSDTNotificationHandler);
        m_gchSDT = GCHandle.Alloc(m_UpdateSDTNotificationAsm);
        Module1.SetSDTNotification(m_pUMEagleDTV, Marshal.GetFunctionPointerForDelegate(m_UpdateSDTNotificationAsm));
    }

    public unsafe void SetUpdateEITNotification(UpdateEITNotification notification)
    {
        m_UpdateEITNotificationApp = notification;
        m_UpdateEITNotificationAsm = new UpdateEITNotificationN(UpdateEITNotificationHandler);
        m_gchEIT = GCHandle.Alloc(m_UpdateEITNotificationAsm);
        Module1.SetEITNotification(m_pUMEagleDTV, Marshal.GetFunctionPointerForDelegate(m_UpdateEITNotificationAsm));
    }

    public unsafe void SetUpdateTDTNotification(UpdateTDTNotification notification)
    {
        m_UpdateTDTNotificationApp = notification;
        m_UpdateTDTNotificationAsm = new UpdateTDTNotificationN(UpdateTDTNotificationHandler);
        m_gchTDT = GCHandle.Alloc(m_UpdateTDTNotificationAsm);
        Module1.SetTDTNotification(m_pUMEagleDTV, Marshal.GetFunctionPointerForDelegate(m_UpdateTDTNotificationAsm));
    }

    public unsafe void SetUpdatePMTESNotification(UpdatePMTESNotification notification)
    {
        m_UpdatePMTESNotificationApp = notification;
        m_UpdatePMTESNotificationAsm = new UpdatePMTESNotificationN(UpdatePMTESNotificationHandler);
        m_gchPMTES = GCHandle.Alloc(m_UpdatePMTESNotificationAsm);
        Module1.SetPMTESNotification(m_pUMEagleDTV, Marshal.GetFunctionPointerForDelegate(m_UpdatePMTESNotificationAsm));
    }

    public unsafe void SetUpdateNITSLNotification(UpdateNITSLNotification notification)
    {
        m_UpdateNITSLNotificationApp = notification;
        m_UpdateNITSLNotificationAsm = new UpdateNITSLNotificationN(UpdateNITSLNotificationHandler);
        m_gchNITSL = GCHandle.Alloc(m_UpdateNITSLNotificationAsm);
        Module1.SetNITSLNotification(m_pUMEagleDTV, Marshal.GetFunctionPointerForDelegate(m_UpdateNITSLNotificationAsm));
    }

    public unsafe void SetUpdateFileNotification(UpdateFileNotification notification)
    {
        m_UpdateFileNotificationApp = notification;
        m_UpdateFileNotificationAsm = new UpdateFileNotificationN(UpdateFileNotificationHandler);
        m_gchFile = GCHandle.Alloc(m_UpdateFileNotificationAsm);
        Module1.SetFileNotification(m_pUMEagleDTV, Marshal.GetFunctionPointerForDelegate(m_UpdateFileNotificationAsm));
    }

    /// <summary>
    /// Converts a native channel record read at fixed offsets, with ints at 0, 4 and 16 and string
    /// pointers at 8, 12 and 20. A null record is ignored and no callback fires.
    /// </summary>
    private unsafe void UpdateSDTNotificationHandler(tagEPGChannelInfo* pChnInfo)
    {
        if (pChnInfo != null)
        {
            M_SDTChannelInfo channelInfo = new M_SDTChannelInfo();
            channelInfo.iRemokonChnNum = *(int*)pChnInfo;
            channelInfo.iFreqChnNum = *(int*)((byte*)pChnInfo + 4);
            // Each pointer is read as a 32-bit int and widened to IntPtr. PtrToStringUni copies
            // the UTF-16 text up to its terminator into a new managed string and yields null for a
            // zero pointer, so the native buffers need not outlive the call.
            IntPtr namePtr = (IntPtr)(*(int*)((byte*)pChnInfo + 8));
            channelInfo.name = Marshal.PtrToStringUni(namePtr);
            IntPtr providerPtr = (IntPtr)(*(int*)((byte*)pChnInfo + 12));
            channelInfo.provider = Marshal.PtrToStringUni(providerPtr);
            channelInfo.type = *(int*)((byte*)pChnInfo + 16);
            IntPtr serviceIdsPtr = (IntPtr)(*(int*)((byte*)pChnInfo + 20));
            channelInfo.serviceIds = Marshal.PtrToStringUni(serviceIdsPtr);
            m_UpdateSDTNotificationApp(channelInfo);
        }
    }

    /// <summary>
    /// Copies a native programme guide event; a null record returns early without calling the host.
    /// </summary>
    private unsafe void UpdateEITNotificationHandler(tagEPGEventInfo* pEvnInfo)
    {
        if (pEvnInfo == null)
        {
            return;
        }
        byte* raw = (byte*)pEvnInfo;
        M_EPGEventInfo eventInfo = new M_EPGEventInfo();
        eventInfo.id = *(int*)raw;
        eventInfo.iRemokonChn = *(int*)(raw + 4);
        eventInfo.iFreqChn = *(int*)(raw + 8);
        eventInfo.iServiceID = *(int*)(raw + 12);
        // Start time is six shorts at offsets 16 to 27 and duration is three shorts at 28 to 33;
        // bytes 34 and 35 are skipped because the first string pointer sits at 36.
        eventInfo.startTime = new short[6];
        short* startTime = (short*)(raw + 16);
        for (int i = 0; i < 6; i++)
        {
            eventInfo.startTime[i] = startTime[i];
        }
        eventInfo.duration = new short[3];
        short* duration = (short*)(raw + 28);
        for (int i = 0; i < 3; i++)
        {
            eventInfo.duration[i] = duration[i];
        }
        eventInfo.title = Marshal.PtrToStringUni((IntPtr)(*(int*)(raw + 36)));
        eventInfo.subtitle = Marshal.PtrToStringUni((IntPtr)(*(int*)(raw + 40)));
        eventInfo.text = Marshal.PtrToStringUni((IntPtr)(*(int*)(raw + 44)));
        // The audio count at offset 48 both sizes the array and bounds the loop; zero gives an
        // empty array and no records are read.
        int audioCount = *(int*)(raw + 48);
        eventInfo.iNumAudioItem = audioCount;
        eventInfo.AudioInfoList = new M_EPGAudioInfo[audioCount];
        // Audio records start at offset 52 and are 32 bytes apart, so the third record (index 2)
        // begins at 52 + 2 * 32 = 116.
        byte* audio = raw + 52;
        for (int i = 0; i < eventInfo.iNumAudioItem; i++)
        {
            M_EPGAudioInfo audioInfo = new M_EPGAudioInfo();
            eventInfo.AudioInfoList[i] = audioInfo;
            // Component tag, component type and quality indicator are single unsigned bytes at 1,
            // 0 and 12, widened to short; the two flags at 4 and 8 become true for any nonzero
            // int.
            audioInfo.sComponentTag = audio[1];
            audioInfo.sComponentType = audio[0];
            audioInfo.bHasMultiLang = *(int*)(audio + 4) != 0;
            audioInfo.bIsLang1Main = *(int*)(audio + 8) != 0;
            audioInfo.sQualityIndicator = audio[12];
            audioInfo.iSamplingRate = *(int*)(audio + 16);
            audioInfo.szLang1Name = Marshal.PtrToStringUni((IntPtr)(*(int*)(audio + 20)));
            audioInfo.szLang2Name = Marshal.PtrToStringUni((IntPtr)(*(int*)(audio + 24)));
            audioInfo.szText = Marshal.PtrToStringUni((IntPtr)(*(int*)(audio + 28)));
            audio += 32;
        }
        // The host receives the object only after every audio record is filled.
        m_UpdateEITNotificationApp(eventInfo);
    }

    /// <summary>
    /// Forwards the six time parts unchanged, with no validation or conversion.
    /// </summary>
    private void UpdateTDTNotificationHandler(int iYear, int iMonth, int iDay, int iHour, int iMin, int iSec)
    {
        m_UpdateTDTNotificationApp(iYear, iMonth, iDay, iHour, iMin, iSec);
    }

    /// <summary>
    /// Copies a native elementary stream record: ints at 0 to 12, the PID type at 16, two single
    /// bytes at 20 and 21, and the stream type at 24. A null pointer produces no callback.
    /// </summary>
    private unsafe void UpdatePMTESNotificationHandler(UM_struct_PMT_ESEventInfo_TAG* pPMTESInfo)
    {
        if (pPMTESInfo != null)
        {
            M_PMT_ESEventInfo esInfo = new M_PMT_ESEventInfo();
            esInfo.iServiceID = *(int*)pPMTESInfo;
            esInfo.iTSID = *(int*)((byte*)pPMTESInfo + 4);
            esInfo.iPID = *(int*)((byte*)pPMTESInfo + 8);
            esInfo.iCopyGenStatus = *(int*)((byte*)pPMTESInfo + 12);
            // These enum casts keep any native number, including ones with no named member.
            esInfo.ptPIDType = (M_PIDType)(*(int*)((byte*)pPMTESInfo + 16));
            esInfo.sContCount = ((byte*)pPMTESInfo)[20];
            esInfo.sComponentTag = ((byte*)pPMTESInfo)[21];
            esInfo.stStreamType = (M_StreamType)(*(int*)((byte*)pPMTESInfo + 24));
            m_UpdatePMTESNotificationApp(esInfo);
        }
    }

    /// <summary>
    /// Copies a native service record: the flag word at 0, five ints from 4 to 20, and string
    /// pointers at 24 and 28. A null pointer produces no callback.
    /// </summary>
    private unsafe void UpdateNITSLNotificationHandler(UM_struct_NIT_ServiceInfo_TAG* pNITSLInfo)
    {
        if (pNITSLInfo != null)
        {
            M_NIT_ServiceInfo serviceInfo = new M_NIT_ServiceInfo();
            serviceInfo.bIs3Seg = *(int*)pNITSLInfo != 0;
            serviceInfo.iRemokonChnNum = *(int*)((byte*)pNITSLInfo + 4);
            serviceInfo.iFreqChn = *(int*)((byte*)pNITSLInfo + 8);
            serviceInfo.iTSID = *(int*)((byte*)pNITSLInfo + 12);
            serviceInfo.iServiceID = *(int*)((byte*)pNITSLInfo + 16);
            serviceInfo.iServiceType = *(int*)((byte*)pNITSLInfo + 20);
            IntPtr providerPtr = (IntPtr)(*(int*)((byte*)pNITSLInfo + 24));
            serviceInfo.szProviderName = Marshal.PtrToStringUni(providerPtr);
            IntPtr servicePtr = (IntPtr)(*(int*)((byte*)pNITSLInfo + 28));
            serviceInfo.szServiceName = Marshal.PtrToStringUni(servicePtr);
            m_UpdateNITSLNotificationApp(serviceInfo);
        }
    }

    /// <summary>
    /// Passes iType through unchanged.
    /// </summary>
    private void UpdateFileNotificationHandler(int iType)
    {
        m_UpdateFileNotificationApp(iType);
    }

    /// <summary>
    /// The disposing flag only selects which teardown runs; both free the handles and delete the
    /// native object.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            DestroyInstance();
        }
        else
        {
            FinalizeInstance();
        }
    }

    /// <summary>
    /// Tells the runtime not to finalize this object, since its native object has already been
    /// deleted.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Runs when the host drops the object without Dispose.
    /// </summary>
    ~ManagedEagleDTV()
    {
        Dispose(false);
    }
}
