/*
 * Wraps a native state block and Win32 calls behind managed methods. NativeWin32Calls owns an
 * unmanaged CNativeCalls block that its constructor creates and Dispose frees. The ARP, wake-timer
 * and caption methods all work through that block, so Dispose must be the last call. GetArpEntries
 * copies raw records into M_ARPEntry objects, whose members format and compare the address bytes.
 * The window-message, capture and execution-state methods pass their arguments straight to Win32.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace NativeWin32API
{
	/// <summary>
	/// A plain holder for file search results; nothing in this file fills it.
	/// </summary>
	public class M_WIN32_FIND_DATA
	{
		public uint dwFileAttributes = 0;
		public DateTime CreationTime = new DateTime();
		public DateTime LastAccessTime = new DateTime();
		public DateTime LastWriteTime = new DateTime();
		public UInt64 dw64FileSize = 0;
		public string strFileName;	
		public string strAlternateFileName;
	}

	public unsafe class M_ARPEntry
	{
		/// <summary>
		/// The arrays have fixed sizes of 4 IP bytes and 6 MAC bytes, and the formatting and
		/// compare loops index them directly; dwIPv starts at 4.
		/// </summary>
		public unsafe M_ARPEntry()
		{
			IPAddress = new byte[4];
			MACAddress = new byte[6];
			dwIPv = 4;
		}

		public byte[]	IPAddress;
		public byte[]	MACAddress;
		public UInt32	dwIPv;

		/// <summary>
		/// Each byte becomes two uppercase hex digits joined by colons, so bytes 0, 26, 43, 60, 77
		/// and 94 give "00:1A:2B:3C:4D:5E".
		/// </summary>
		public string strMACAddress
		{
			get
			{
				Int32	j;
				string	tmp = "";

				for (j=0; j<6; j++)
				{
					string strHelp = String.Format("{0:X2}", MACAddress[j]);
					tmp += strHelp;
					if (j < 5)
						tmp += ":";
				}

				return tmp;
			}
		}

		public string strIPAddress
		{
			get
			{
				return String.Format("{0}.{1}.{2}.{3}", 
							IPAddress[0],
							IPAddress[1],
							IPAddress[2],
							IPAddress[3]);
			}
		}

		/// <summary>
		/// Returns true only if the first six bytes of MAC match. A shorter array throws
		/// IndexOutOfRangeException unless a mismatch ends the loop first.
		/// </summary>
		[return : MarshalAs(UnmanagedType.U1)] public bool CompareMACAddress(byte[] MAC)
		{
			int i;
			bool bRetVal = true;

			for (i=0; i < 6; i++)
			{
				if (MAC[i] != MACAddress[i])
				{
					bRetVal = false;
					break;
				}
			}

			return bRetVal;
		}
		
		[return : MarshalAs(UnmanagedType.U1)] public bool IsSameNetwork(byte[] IP)
		{
			int	i;
			bool bRetVal = true;

			for (i=0; i < 3; i++)
			{
				if (IPAddress[i] != IP[i])
				{
					bRetVal = false;
					break;
				}
			}

			return bRetVal;
		}

		[return : MarshalAs(UnmanagedType.U1)] public bool CompareIPAddress(byte[] IP)
		{
			int i;
			bool bRetVal = true;

			for (i=0; i < 4; i++)
			{
				if (IPAddress[i] != IP[i])
				{
					bRetVal = false;
					break;
				}
			}

			return bRetVal;
		}

	}
	
	public unsafe class NativeWin32Calls : IDisposable
	{
		unsafe CNativeCalls* m_pNative;

		/// <summary>
		/// Clears the list, then takes the record count from Module1.uh. A value below 1 is
		/// returned at once and leaves the list empty.
		/// </summary>
		public unsafe int GetArpEntries(ArrayList mARPList)
		{
			Int32		i;
			int			ret;
			M_ARPEntry	pEntry;
			uint		count;

			if (mARPList.Count > 0)
				mARPList.Clear();

			ret = Module1.uh(m_pNative);

			if (ret < 1)
				return ret;

			T_ARPInfo* pArpInfo;
			T_ARPInfo* pCurrent;

			pArpInfo = m_pNative->pArpInfo;
			
			if (0 < ret)
			{
				pCurrent = pArpInfo;
				count = (uint)ret;

				do 
				{
					pEntry = new M_ARPEntry();

					for (i = 0; i < 4; i++)
					{
						pEntry.IPAddress[i] = pCurrent->ip[i];
					}

					for (i = 0; i < 6; i++)
					{
						pEntry.MACAddress[i] = pCurrent->mac[i];
					}

					mARPList.Add(pEntry);

					// Records are read at a stride of 10 bytes, the 4 IP plus 6 MAC bytes copied
					// per entry; a count of 3 reads offsets 0, 10 and 20.
					pCurrent = (T_ARPInfo*)((byte*)pCurrent + 10);

					count--;
				} 
				while(count > 0);
			}
				
			// pArpInfo is handed to Module1.vb only after every record has been copied into
			// managed arrays.
			Module1.vb(pArpInfo);

			return ret;
		}
		
		public unsafe NativeWin32Calls()
		{
			CNativeCalls* pRetVal;

			// Allocates the 12-byte native block and zeroes the timer handle, the semaphore value
			// and the ARP pointer. Native_Destroy and KillWakeupTimer then start from an empty
			// state. A null allocation leaves m_pNative null.
			pRetVal =  (CNativeCalls*)Module1.@new(12);

			if ( pRetVal != null)
			{
				pRetVal->hWaitTimer = 0;
				pRetVal->mWakeupSem = 0;
				pRetVal->pArpInfo = null;
			}

			m_pNative = pRetVal;
		}
		
		/// <summary>
		/// m_pNative is nulled after the delete, so a second call does nothing.
		/// </summary>
		unsafe private void Native_Destroy()
		{
			CNativeCalls* pNative;

			pNative = m_pNative;
			
			if (pNative != null)
			{
				if (pNative->mWakeupSem != 0)
					Module1.DeleteObject(pNative->mWakeupSem);

				Module1.delete(pNative);

				m_pNative = null;
			}
		}

		[return : MarshalAs(UnmanagedType.U1)] public bool Call_ExitWindowsEx(uint uFlags, uint dwReason)
		{


			const uint SHTDN_MAJ_PLANNED	= 0x80040001;

			// A zero reason is replaced by SHTDN_MAJ_PLANNED. The method returns false when
			// ExitWindowsEx reports failure by returning zero.
			if ( dwReason == 0)
			{
				if ( Module1.ExitWindowsEx( uFlags, SHTDN_MAJ_PLANNED) == 0 )
				{
					return false;
				}
				else
				{
					return true;
				}

			}
			else
			{
				if ( Module1.ExitWindowsEx( uFlags, dwReason) == 0 )
				{
					return false;
				}
				else
				{
					return true;
				}		

			}
		}





		[return : MarshalAs(UnmanagedType.U1)] public unsafe bool SetWakeupTimer(uint dwSecToWait)
		{
			return Module1.uf(m_pNative, dwSecToWait);
		}

		/// <summary>
		/// Cancels and closes the stored timer handle, then zeroes it so repeated calls skip the
		/// work.
		/// </summary>
		public unsafe void KillWakeupTimer()
		{
			CNativeCalls*	pNative;

			pNative = m_pNative;

			if (pNative->hWaitTimer != 0)
			{
				Module1.CancelWaitableTimer(pNative->hWaitTimer);

				Module1.CloseHandle(pNative->hWaitTimer);

				pNative->hWaitTimer = 0;
			}
		}

		[return : MarshalAs(UnmanagedType.U1)] public unsafe bool Call_RemoveCaption(IntPtr hwndHandle, int iCaptionBarHeight)
		{
			return Module1.ud( m_pNative, (HWND__*)hwndHandle.ToPointer(), iCaptionBarHeight);
		}

		public unsafe int Call_SendMessage(IntPtr hwndHandle, uint Msg, int iwParam, int iLParam)
		{
				return Module1.SendMessageW((HWND__*)hwndHandle.ToPointer(), Msg, (uint)iwParam, iLParam);
		}
		
		
		public unsafe int Call_PostMessage(IntPtr hwndHandle, uint Msg, int iwParam, int iLParam)
		{
			return Module1.PostMessageW((HWND__*)hwndHandle.ToPointer(), Msg, (uint)iwParam, iLParam);
		}

		public int Call_ReleaseCapture()
		{
			return Module1.ReleaseCapture();
		}

		/// <summary>
		/// Passing false sets the continuous system and display requirements, which keeps the
		/// machine and screen awake. Passing true sets ES_CONTINUOUS alone and clears them. Returns
		/// false when SetThreadExecutionState returns zero.
		/// </summary>
		[return : MarshalAs(UnmanagedType.U1)] public bool Call_EnableSystemIdle( [MarshalAs(UnmanagedType.U1)] bool bEnable )
		{
			const uint ES_CONTINUOUS     = 0x80000000;
			const uint ES_DISPLAY_REQUIRED  = 0x00000002;
			const uint ES_SYSTEM_REQUIRED   = 0x00000001;
	
			if ( bEnable == false )
			{
				if ( Module1.SetThreadExecutionState( ES_CONTINUOUS | ES_DISPLAY_REQUIRED | ES_SYSTEM_REQUIRED) == 0 )
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			else
			{
				if ( Module1.SetThreadExecutionState( ES_CONTINUOUS ) == 0 )
				{
					return false;
				}
				else
				{
					return true;
				}
			}
		}

		

	  /// <summary>
	  /// The flag does not change what is released.
	  /// </summary>
	  protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) 
	  	{ 
		Native_Destroy();
		}

	public void Dispose()
		{
		Dispose(true); 
		// Finalization is suppressed because the native block has already been freed.
		System.GC.SuppressFinalize(this);
		}





		

	}
}
