using System;
using System.Linq;
using System.Runtime.InteropServices;

using Microsoft.Win32.SafeHandles;

namespace Talmevel.Common
{
	/// <summary>
	/// Operating system-specific classes and methods.
	/// </summary>
	public static partial class Win32
	{
		/// <summary>
		/// Some of the other files work with the Win32 API directly.  The idea is that this API class is a
		/// temporary home for those items while they are refactored.  Should help to reduce style warnings
		/// and make unit testing work.
		/// </summary>
        public static partial class API
        {
            // Windows HRESULT return value manipulation
            // http://msdn.microsoft.com/en-us/library/cc231198
            public partial class HResult
            {
                /// <summary>
                /// Bit 31 of an HRESULT is the severity bit, so it maps to the sign of an int: 0
                /// (S_OK) and positive values such as 1 (S_FALSE) count as success.
                /// </summary>
                public static bool Succeeded(int result)
                {
                    return result >= 0;
                }

                /// <summary>
                /// The exact complement of Succeeded: any negative value, meaning the severity bit
                /// is set, is a failure.
                /// </summary>
                public static bool Failed(int result)
                {
                    return result < 0;
                }

                // Build an HRESULT from an integer+0x80070000 (aka FAILED)
                public static int FromWinError(int code)
                {
                    // Sets the severity bit and facility 7 (Win32) in the high word, with the
                    // Win32 code in the low 16 bits. Example: 5 gives 0x80070005. Bits above 16
                    // are dropped, so 0x12345 gives 0x80072345.
                    return unchecked((int)0x80070000) | (0xFFFF & code);
                }
            };

            // See: https://msdn.microsoft.com/en-us/library/windows/desktop/aa363852(v=vs.85).aspx
            public enum GET_FILEEX_INFO_LEVELS
            {
                /// <summary>
                /// Values are implicit (0 and 1) and are passed to GetFileAttributesEx by number,
                /// so member order must not change. GetFileExMaxInfoLevel only marks the count of
                /// levels.
                /// </summary>
                GetFileExInfoStandard,
                GetFileExMaxInfoLevel
            };

            // See: https://msdn.microsoft.com/en-us/library/windows/desktop/aa365535(v=vs.85).aspx
            [Flags]
            public enum MoveFileFlags
            {
                /// <summary>
                /// Each member is one distinct bit, and members combine with | into the MoveFileEx
                /// flags argument.
                /// </summary>
                MOVEFILE_REPLACE_EXISTING = 0x00000001,
                MOVEFILE_COPY_ALLOWED = 0x00000002,
                MOVEFILE_DELAY_UNTIL_REBOOT = 0x00000004,
                MOVEFILE_WRITE_THROUGH = 0x00000008,
                MOVEFILE_CREATE_HARDLINK = 0x00000010,
                MOVEFILE_FAIL_IF_NOT_TRACKABLE = 0x00000020
            }

            // See: https://msdn.microsoft.com/en-us/library/windows/design/aa363788(v=vs.85)
            public enum CreationDisposition
            {
                /// <summary>
                /// Values 1 to 5 are the CreateFile creation disposition codes. There is no member
                /// for 0, so default(CreationDisposition) is not a valid disposition.
                /// </summary>
                New = 1,
                CreateAlways = 2,
                OpenExisting = 3,
                OpenAlways = 4,
                TruncateExisting = 5
            }

            // See: https://msdn.microsoft.com/en-us/library/windows/desktop/cc144250(v=vs.85).aspx
            [Flags]
            public enum CopyFileFlags : uint
            {
                /// <summary>
                /// Bits for the CopyFileEx copy flags argument. COPY_FILE_COPY_SYMLINK sits at
                /// 0x800, apart from the low bits, so combining it with the others loses nothing.
                /// </summary>
                COPY_FILE_FAIL_IF_EXISTS = 0x00000001,
                COPY_FILE_RESTARTABLE = 0x00000002,
                COPY_FILE_OPEN_SOURCE_FOR_WRITE = 0x00000004,
                COPY_FILE_ALLOW_DECRYPTED_DESTINATION = 0x00000008,
                COPY_FILE_COPY_SYMLINK = 0x00000800,
            }

            // See: https://msdn.microsoft.com/en-us/library/windows/desktop/aa363862(v=vs.85).aspx
            public delegate CopyProgressResult CopyProgressRoutine(
                long TotalFileSize,
                long TotalBytesTransferred,
                long StreamSize,
                long StreamBytesTransferred,
                uint dwStreamNumber,
                CopyProgressCallbackReason dwCallbackReason,
                IntPtr hSourceFile,
                IntPtr hDestinationFile,
                IntPtr lpData);

            // See: https://msdn.microsoft.com/en-us/library/windows/desktop/aa363851(v=vs.85).aspx
            public enum CopyProgressResult : uint
            {
                /// <summary>
                /// Values a CopyProgressRoutine returns. CONTINUE keeps copying. CANCEL stops and
                /// deletes the partial target. STOP stops but keeps the target for a restartable
                /// copy. QUIET continues without further callbacks. A delegate passed to native
                /// code must stay referenced until the copy returns, or the garbage collector may
                /// reclaim it mid-copy.
                /// </summary>
                PROGRESS_CONTINUE = 0,
                PROGRESS_CANCEL = 1,
                PROGRESS_STOP = 2,
                PROGRESS_QUIET = 3
            }

            // See: https://msdn.microsoft.com/en-us/library/windows/desktop/aa362285(v=vs.85).aspx
            public enum CopyProgressCallbackReason : uint
            {
                /// <summary>
                /// Tells the callback why it ran: a chunk of data was copied, or a new stream of
                /// the file is about to be copied. The stream-switch reason is also what the first
                /// callback receives.
                /// </summary>
                CALLBACK_CHUNK_FINISHED = 0x00000000,
                CALLBACK_STREAM_SWITCH = 0x00000001
            }

            /// <summary>
            /// Generic access rights occupy the top four bits of an access mask and can be OR'ed
            /// together. For example, GenericRead | GenericWrite gives 0xC0000000.
            /// </summary>
            [Flags]
            public enum EFileAccess : uint
            {
                //
                // Generic Section
                //

                GenericRead = 0x80000000,
                GenericWrite = 0x40000000,
                GenericExecute = 0x20000000,
                GenericAll = 0x10000000
            }

            /// <summary>
            /// One enum serves CreateFile's combined flags-and-attributes argument. Bits up to
            /// 0x4000 are file attributes, and bits from 0x00080000 upward are open options. Both
            /// halves share one uint so they can be combined in a single argument.
            /// </summary>
            [Flags]
            public enum EFileAttributes : uint
            {
                Readonly = 0x00000001,
                Hidden = 0x00000002,
                System = 0x00000004,
                Directory = 0x00000010,
                Archive = 0x00000020,
                Device = 0x00000040,
                Normal = 0x00000080,
                Temporary = 0x00000100,
                SparseFile = 0x00000200,
                ReparsePoint = 0x00000400,
                Compressed = 0x00000800,
                Offline = 0x00001000,
                NotContentIndexed = 0x00002000,
                Encrypted = 0x00004000,
                Write_Through = 0x80000000,
                Overlapped = 0x40000000,
                NoBuffering = 0x20000000,
                RandomAccess = 0x10000000,
                SequentialScan = 0x08000000,
                DeleteOnClose = 0x04000000,
                BackupSemantics = 0x02000000,
                PosixSemantics = 0x01000000,
                OpenReparsePoint = 0x00200000,
                OpenNoRecall = 0x00100000,
                FirstPipeInstance = 0x00080000
            }

            /// <summary>
            /// Bits for SetErrorMode. Members are listed out of numeric order, which has no effect
            /// because every value is explicit. SYSTEM_DEFAULT (0) sets none of them.
            /// </summary>
            [Flags]
            public enum ErrorModes : uint
            {
                SYSTEM_DEFAULT = 0x0,
                SEM_FAILCRITICALERRORS = 0x0001,
                SEM_NOALIGNMENTFAULTEXCEPT = 0x0004,
                SEM_NOGPFAULTERRORBOX = 0x0002,
                SEM_NOOPENFILEERRORBOX = 0x8000
            }

            /// <summary>
            /// Implicit values 0 to 3 follow the native join status order, so members must not be
            /// reordered or inserted.
            /// </summary>
            public enum NETSETUP_JOIN_STATUS
            {
                NetSetupUnknownStatus = 0,
                NetSetupUnjoined,
                NetSetupWorkgroupName,
                NetSetupDomainName
            }

            /// <summary>
            /// Device types as used in the high 16 bits of an I/O control code (see
            /// EIOControlCode). They are consecutive numbers, not bits, so OR-ing two of them names
            /// a different device rather than a set.
            /// </summary>
            [Flags]
            public enum EFileDevice : uint
            {
                Beep = 0x00000001,
                CDRom = 0x00000002,
                CDRomFileSytem = 0x00000003,
                Controller = 0x00000004,
                Datalink = 0x00000005,
                Dfs = 0x00000006,
                Disk = 0x00000007,
                DiskFileSystem = 0x00000008,
                FileSystem = 0x00000009,
                InPortPort = 0x0000000a,
                Keyboard = 0x0000000b,
                Mailslot = 0x0000000c,
                MidiIn = 0x0000000d,
                MidiOut = 0x0000000e,
                Mouse = 0x0000000f,
                MultiUncProvider = 0x00000010,
                NamedPipe = 0x00000011,
                Network = 0x00000012,
                NetworkBrowser = 0x00000013,
                NetworkFileSystem = 0x00000014,
                Null = 0x00000015,
                ParellelPort = 0x00000016,
                PhysicalNetcard = 0x00000017,
                Printer = 0x00000018,
                Scanner = 0x00000019,
                SerialMousePort = 0x0000001a,
                SerialPort = 0x0000001b,
                Screen = 0x0000001c,
                Sound = 0x0000001d,
                Streams = 0x0000001e,
                Tape = 0x0000001f,
                TapeFileSystem = 0x00000020,
                Transport = 0x00000021,
                Unknown = 0x00000022,
                Video = 0x00000023,
                VirtualDisk = 0x00000024,
                WaveIn = 0x00000025,
                WaveOut = 0x00000026,
                Port8042 = 0x00000027,
                NetworkRedirector = 0x00000028,
                Battery = 0x00000029,
                BusExtender = 0x0000002a,
                Modem = 0x0000002b,
                Vdm = 0x0000002c,
                MassStorage = 0x0000002d,
                Smb = 0x0000002e,
                Ks = 0x0000002f,
                Changer = 0x00000030,
                Smartcard = 0x00000031,
                Acpi = 0x00000032,
                Dvd = 0x00000033,
                FullscreenVideo = 0x00000034,
                DfsFileSystem = 0x00000035,
                DfsVolume = 0x00000036,
                Serenum = 0x00000037,
                Termsrv = 0x00000038,
                Ksec = 0x00000039
            }

            // https://msdn.microsoft.com/en-us/library/windows/desktop/aa363858.aspx
            [Flags]
            public enum EIOControlCode : uint
            {
                // STORAGE Base
                //
                StorageBase = 0x0000002D,
                //
                // Requests
                //
                StorageCheckVerify = 0x002D4800,
                /// <summary>
                /// Each code is CTL_CODE(device, function, method, access) = device &lt;&lt; 16 |
                /// access &lt;&lt; 14 | function &lt;&lt; 2 | method. Example: 0x002D4800 is device
                /// 0x2D (StorageBase), access 1 (read), function 0x200, method 0 (buffered). This
                /// entry is the same request with access 0. The codes are whole values, not bits to
                /// combine.
                /// </summary>
                StorageCheckVerify2 = 0x002D0800,
                //
                StorageMediaRemoval = 0x002D4804,
                StorageEjectMedia = 0x002D4808,
                StorageLoadMedia = 0x002D480C,
                StorageLoadMedia2 = 0x002D080C,
                StorageReserve = 0x002D4810,
                StorageRelease = 0x002D4814,
                StorageFindNewDevices = 0x002D4818,
                StorageEjectionControl = 0x002D0940,
                StorageMcnControl = 0x002D0944,
                StorageGetMediaTypes = 0x002D0C00,
                StorageGetMediaTypesEx = 0x002D0C04,
                StorageResetBus = 0x002D5000,
                StorageResetDevice = 0x002D5004,
                StorageGetDeviceNumber = 0x002D1080,
                StoragePredictFailure = 0x002D1100,
                StorageObsoleteResetBus = 0x002DD000,
                StorageObsoleteResetDevice = 0x002DD004,



                /// <summary>
                /// DISK
                /// </summary>
                DiskBase = 0x00000007,
                // begin_winioctl

                DiskGetDriveGeometry = 0x00070000,
                /// <summary>
                /// Disk codes use device 7 (DiskBase). 0x00074004 is access 1 (read), function 1,
                /// buffered. The Set variant 0x0007C008 is access 3 (read and write), function 2.
                /// </summary>
                DiskGetPartitionInfo = 0x00074004,
                DiskSetPartitionInfo = 0x0007C008,
                DiskGetDriveLayout = 0x0007400C,
                DiskSetDriveLayout = 0x0007C010,
                DiskVerify = 0x00070014,
                DiskFormatTracks = 0x0007C018,
                DiskReassignBlocks = 0x0007C01C,
                DiskPerformance = 0x00070020,
                DiskIsWritable = 0x00070024,
                DiskLogging = 0x00070028,           // Return device logging info
                DiskFormatTracksEx = 0x0007C02C,
                DiskHistogramStructure = 0x00070030,
                DiskHistogramData = 0x00070034,
                DiskHistogramReset = 0x00070038,
                DiskRequestStructure = 0x0007003C,
                DiskRequestData = 0x00070040,


                DiskControllerNumber = 0x00070044,

                /*
                 * SMART Cmds
                 */

                DiskSmartGetVersion = 0x00074080,
                DiskSmartSendDriveCommand = 0x0007C084,
                DiskSmartRcvDriveData = 0x0007C088,

                DiskUpdateDriveSize = 0x0007C0C8,
                DiskGrowPartition = 0x0007C0D0,
                DiskGetCacheInformation = 0x000740D4,
                DiskSetCacheInformation = 0x0007C0D8,

                // end_winioctl

                // Delete the drive layout from the drive by writing a new signature and removing the partition table.
                DiskDeleteDriveLayout = 0x0007C100,

                // Format a drive with IFS. Calls fmifs.dll!Format
                // Input: FORMAT_PARAMETERS
                DiskFormatDrive = 0x0007C3CC,

                DiskSenseDevice = 0x000703E0,           // Analogue of MCI_STATUS
                /// <summary>
                /// From function 0x200 up, these Disk requests mirror the Storage requests with the
                /// same low word, under device 7 instead of 0x2D. For example, 0x00074800 pairs
                /// with 0x002D4800.
                /// </summary>
                DiskCheckVerify = 0x00074800,
                DiskMediaRemoval = 0x00074804,
                DiskEjectMedia = 0x00074808,
                DiskLoadMedia = 0x0007480C,
                DiskReserve = 0x00074810,
                DiskRelease = 0x00074814,
                DiskFindNewDevices = 0x00074818,
                DiskGetMediaTypes = 0x00070C00,       // Analogue of MCI_INFO


                // Media Changer IOCTLs

                // See: https://msdn.microsoft.com/en-us/library/windows/hardware/ff567210%28v=vs.85%29.aspx
                // See: https://msdn.microsoft.com/en-us/library/windows/hardware/ff566650(v=vs.85).aspx

                ChangerBase = 48,

                /// <summary>
                /// Changer codes use device 48 (0x30, ChangerBase). 0x00304000 is access 1 (read),
                /// function 0, buffered. Each following read-only request adds 4, which is one
                /// function step.
                /// </summary>
                ChangerGetParameters = 0x00304000,

                ChangerGetStatus = 0x00304004,

                ChangerGetProductData = 0x00304008,

                // #define IOCTL_CHANGER_SET_ACCESS                    CHANGER_CTL_CODE(0x0004, METHOD_BUFFERED, FILE_READ_ACCESS | FILE_WRITE_ACCESS)
                ChangerSetAccess = 0x0030C010,

                /// <summary>
                /// Access 3 (read and write), function 5: 0x30 &lt;&lt; 16 | 3 &lt;&lt; 14 | 5
                /// &lt;&lt; 2 = 0x0030C014.
                /// </summary>
                ChangerGetElementStatus = 0x0030C014,

                // #define IOCTL_CHANGER_INITIALIZE_ELEMENT_STATUS     CHANGER_CTL_CODE(0x0006, METHOD_BUFFERED, FILE_READ_ACCESS)
                ChangerInitializeElementStatus = 0x00304018,

                // #define IOCTL_CHANGER_SET_POSITION                  CHANGER_CTL_CODE(0x0007, METHOD_BUFFERED, FILE_READ_ACCESS)
                ChangerSetPosition = 0x0030401C,

                ChangerExchangeMedium = 0x00304020,

                // #define IOCTL_CHANGER_MOVE_MEDIUM                   CHANGER_CTL_CODE(0x0009, METHOD_BUFFERED, FILE_READ_ACCESS)
                ChangerMoveMedium = 0x00304024,

                // #define IOCTL_CHANGER_REINITIALIZE_TARGET           CHANGER_CTL_CODE(0x000A, METHOD_BUFFERED, FILE_READ_ACCESS)
                ChangerReinitializeTarget = 0x00304028,

                /// <summary>
                /// Function 11 with read and write access, hence the 0xC000 bits.
                /// </summary>
                ChangerQueryVolumeTags = 0x0030C02C,

                //
                //  FS control codes are encoded with a type of FILE_DEVICE_FILE_SYSTEM and
                //  function codes from 0x0 to 0x7ff and 0x8000 to 0xfff. Function codes
                //  from 0x800 to 0xfff are for non-Microsoft use. Function codes 0x0 through
                //  0x7ff and 0x8000 through 0x9ff are reserved for Microsoft operating systems
                //  use. In particular, function codes 0-255 and 32768-32968 are reserved for
                //  file system use. Function codes 256-2047 and 33024-34815 are reserved for
                //  non-file-system use within Microsoft (including both file systems and
                //  drivers). Windows file system drivers must use FILE_DEVICE_FILE_SYSTEM IOCTL
                //  values wherein the function code field (that is, bits 2 through 13) of the
                //  IOCTL has a value from 256 to 3071. The operating system reserves the use
                //  of function codes greater than 3071.
                //
                //  The IOCTL values for the _FILE_CONTROL codes are built by using the CTL_CODE
                //  macro to establish the top 16 bits of the IOCTL value in conjunction with
                //  the enum value. In addition, there are no access checks associated with the
                //  user-defined file system FS control codes because the I/O manager does not
                //  need to perform access checks to determine whether a user is allowed to open
                //  a file on the volume. Given that the entire IOCTL value can be specified
                //  (for a file system driver and the operating system), there is no reason to
                //  force use of this macro to set the file system control code in these codes.
                //
                //  Sample

                // #define FSCTL_REQUEST_OPLOCK_LEVEL_1        CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 0, METHOD_BUFFERED, FILE_ANY_ACCESS)
                FsctlRequestOplockLevel1 = 0x00090000,

                // #define FSCTL_REQUEST_OPLOCK_LEVEL_2        CTL_CODE(FILE_DEVICE_FILE_SYSTEM,  1, METHOD_BUFFERED, FILE_ANY_ACCESS)
                FsctlRequestOplockLevel2 = 0x00090004,

                // #define FSCTL_REQUEST_BATCH_OPLOCK          CTL_CODE(FILE_DEVICE_FILE_SYSTEM,  2, METHOD_BUFFERED, FILE_ANY_ACCESS)
                FsctlRequestBatchOplock = 0x00090008,

                //
                // Define the various hidden control codes.  These are used for oplock
                // acknowledgement.
                //
                // #define FSCTL_OPLOCK_BREAK_ACKNOWLEDGE      CTL_CODE(FILE_DEVICE_FILE_SYSTEM,  3, METHOD_BUFFERED, FILE_ANY_ACCESS)
                FsctlOplockBreakAcknowledge = 0x0009000C,

                // #define FSCTL_OPBATCH_ACK_CLOSE_PENDING     CTL_CODE(FILE_DEVICE_FILE_SYSTEM,  4, METHOD_BUFFERED, FILE_ANY_ACCESS)
                FsctlOpBatchAckClosePending = 0x00090010,

                // #define FSCTL_OPLOCK_BREAK_NOTIFY           CTL_CODE(FILE_DEVICE_FILE_SYSTEM,  5, METHOD_BUFFERED, FILE_ANY_ACCESS)
                FsctlOplockBreakNotify = 0x00090014,

                //
                // Define the lock and dismount volume FS control codes.
                //
                // #define FSCTL_LOCK_VOLUME                   CTL_CODE(FILE_DEVICE_FILE_SYSTEM,  6, METHOD_BUFFERED, FILE_ANY_ACCESS)
                FsctlLockVolume = 0x00090018,

                // #define FSCTL_UNLOCK_VOLUME                 CTL_CODE(FILE_DEVICE_FILE_SYSTEM,  7, METHOD_BUFFERED, FILE_ANY_ACCESS)
                FsctlUnlockVolume = 0x0009001C,

                // #define FSCTL_DISMOUNT_VOLUME               CTL_CODE(FILE_DEVICE_FILE_SYSTEM,  8, METHOD_BUFFERED, FILE_ANY_ACCESS)
                FsctlDismountVolume = 0x00090020,

                // #define FSCTL_IS_VOLUME_MOUNTED             CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 10, METHOD_BUFFERED, FILE_ANY_ACCESS)
                FsctlIsVolumeMounted = 0x00090028,

                // #define FSCTL_IS_PATHNAME_VALID             CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 11, METHOD_BUFFERED, FILE_ANY_ACCESS)  // PATHNAME_BUFFER,
                FsctlIsPathnameValid = 0x0009002C,

                // #define FSCTL_MARK_VOLUME_DIRTY             CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 12, METHOD_BUFFERED, FILE_ANY_ACCESS)
                FsctlMarkVolumeDirty = 0x00090030,

                // #define FSCTL_QUERY_RETRIEVAL_POINTERS      CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 14, METHOD_NEITHER,  FILE_ANY_ACCESS) // STARTING_VCN_INPUT_BUFFER, RETRIEVAL_POINTERS_BUFFER
                FsctlQueryRetrievalPointers = 0x0009003B,

                /// <summary>
                /// File system codes use device 9 (FileSystem). Function 15, buffered, any access:
                /// 9 &lt;&lt; 16 | 15 &lt;&lt; 2 = 0x0009003C.
                /// </summary>
                FsctlGetCompression = 0x0009003C,

                // #define FSCTL_SET_COMPRESSION               CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 16, METHOD_BUFFERED, FILE_READ_DATA | FILE_WRITE_DATA) // USHORT)
                FsctlSetCompression = 0x0009C040,

                // #define FSCTL_MARK_AS_SYSTEM_HIVE           CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 19, METHOD_NEITHER,  FILE_ANY_ACCESS)
                FsctlMarkAsSystemHive = 0x0009004F,

                // #define FSCTL_OPLOCK_BREAK_ACK_NO_2         CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 20, METHOD_BUFFERED, FILE_ANY_ACCESS)
                FsctlOplockBreakAckNo2 = 0x00090050,

                // #define FSCTL_INVALIDATE_VOLUMES            CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 21, METHOD_BUFFERED, FILE_ANY_ACCESS)  // LUID (input, not output)
                FsctlInvalidateVolumes = 0x00090054,

                // #define FSCTL_QUERY_FAT_BPB                 CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 22, METHOD_BUFFERED, FILE_ANY_ACCESS) // FSCTL_QUERY_FAT_BPB_BUFFER
                FsctlQueryFatBpb = 0x00090058,

                // #define FSCTL_REQUEST_FILTER_OPLOCK         CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 23, METHOD_BUFFERED, FILE_ANY_ACCESS)
                FsctlRequestFilterOplock = 0x0009005C,

                // #define FSCTL_FILESYSTEM_GET_STATISTICS     CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 24, METHOD_BUFFERED, FILE_ANY_ACCESS)
                FsctlFileSystemGetStatistics = 0x00090060,

                // #define FSCTL_GET_NTFS_VOLUME_DATA          CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 25, METHOD_BUFFERED, FILE_ANY_ACCESS) // NTFS_VOLUME_DATA_BUFFER
                FsctlGetNtfsVolumeData = 0x00090064,

                // #define FSCTL_GET_NTFS_FILE_RECORD          CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 26, METHOD_BUFFERED, FILE_ANY_ACCESS) // NTFS_FILE_RECORD_INPUT_BUFFER, NTFS_FILE_RECORD_OUTPUT_BUFFER
                FsctlGetNtfsFileRecord = 0x00090068,

                // #define FSCTL_GET_VOLUME_BITMAP             CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 27, METHOD_NEITHER, FILE_ANY_ACCESS) // STARTING_LCN_INPUT_BUFFER, VOLUME_BITMAP_BUFFER
                FsctlGetVolumeBitmap = 0x0009006F,

                // #define FSCTL_GET_RETRIEVAL_POINTERS        CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 28, METHOD_NEITHER, FILE_ANY_ACCESS) // STARTING_VCN_INPUT_BUFFER, RETRIEVAL_POINTERS_BUFFER
                FsctlGetRetrievalPointers = 0x00090073,

                // #define FSCTL_MOVE_FILE                     CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 29, METHOD_BUFFERED, FILE_SPECIAL_ACCESS) // MOVE_FILE_DATA, MOVE_FILE_RECORD_DATA
                FsctlMoveFile = 0x00090074,

                // #define FSCTL_IS_VOLUME_DIRTY               CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 30, METHOD_BUFFERED, FILE_ANY_ACCESS) // VOLUME_DIRTY_INFO
                FsctlIsVolumeDirty = 0x00090078,

                // #define FSCTL_GET_HFS_INFORMATION           CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 31, METHOD_BUFFERED, FILE_ANY_ACCESS)
                FsctlGetHfsInformation = 0x0009007C,

                // #define FSCTL_ALLOW_EXTENDED_DASD_IO        CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 32, METHOD_NEITHER, FILE_ANY_ACCESS)
                FsctlAllowExtendedDasdIo = 0x00090083,

                /// <summary>
                /// Low two bits of 3 mean METHOD_NEITHER, where the driver receives the caller's
                /// buffers without copying. This entry is function 33 and the next is function 34.
                /// </summary>
                FsctlReadPropertyData = 0x00090087,

                FsctlWritePropertyData = 0x0009008B,

                // #define FSCTL_FIND_FILES_BY_SID             CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 35, METHOD_NEITHER, FILE_ANY_ACCESS) // FILE_GET_SID_BUFFER
                FsctlFindFilesBySid = 0x0009008F,

                // #define FSCTL_DUMP_PROPERTY_DATA            CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 37, METHOD_NEITHER, FILE_ANY_ACCESS) // FILE_SET_SPARSE_BUFFER
                FsctlDumpPropertyData = 0x00090097,

                // #define FSCTL_SET_OBJECT_ID                 CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 38, METHOD_BUFFERED, FILE_SPECIAL_ACCESS) // FILE_OBJECTID_BUFFER
                FsctlSetObjectId = 0x00090098,

                // #define FSCTL_GET_OBJECT_ID                 CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 39, METHOD_BUFFERED, FILE_ANY_ACCESS) // FILE_OBJECTID_BUFFER
                FsctlGetObjectId = 0x0009009C,

                // #define FSCTL_DELETE_OBJECT_ID              CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 40, METHOD_BUFFERED, FILE_SPECIAL_ACCESS)
                FsctlDeleteObjectId = 0x000900A0,

                // #define FSCTL_SET_REPARSE_POINT             CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 41, METHOD_BUFFERED, FILE_SPECIAL_ACCESS) // REPARSE_DATA_BUFFER,
                FsctlSetReparsePoint = 0x000900A4,

                // #define FSCTL_GET_REPARSE_POINT             CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 42, METHOD_BUFFERED, FILE_ANY_ACCESS) // REPARSE_DATA_BUFFER
                FsctlGetReparsePoint = 0x000900A8,

                // #define FSCTL_DELETE_REPARSE_POINT          CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 43, METHOD_BUFFERED, FILE_SPECIAL_ACCESS) // REPARSE_DATA_BUFFER,
                FsctlDeleteReparsePoint = 0x000900AC,

                // #define FSCTL_ENUM_USN_DATA                 CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 44, METHOD_NEITHER, FILE_ANY_ACCESS) // MFT_ENUM_DATA
                FsctlEnumUsnData = 0x000900B3,

                // #define FSCTL_SECURITY_ID_CHECK             CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 45, METHOD_NEITHER, FILE_READ_DATA) // BULK_SECURITY_TEST_DATA,
                FsctlSecurityIdCheck = 0x000940B7,

                // #define FSCTL_READ_USN_JOURNAL              CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 46, METHOD_NEITHER, FILE_ANY_ACCESS) // READ_USN_JOURNAL_DATA, USN
                FsctlReadUsnJournal = 0x000900BB,

                // #define FSCTL_SET_OBJECT_ID_EXTENDED        CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 47, METHOD_BUFFERED, FILE_SPECIAL_ACCESS) // FILE_OBJECTID_BUFFER
                FsctlSetObjectIdExtended = 0x000900BC,

                // #define FSCTL_CREATE_OR_GET_OBJECT_ID       CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 48, METHOD_BUFFERED, FILE_ANY_ACCESS) // FILE_OBJECTID_BUFFER
                FsctlCreateOrGetObjectId = 0x000900C0,

                /// <summary>
                /// Function 49, buffered, with access bits 0.
                /// </summary>
                FsctlSetSparse = 0x000900C4,

                // #define FSCTL_SET_ZERO_DATA                 CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 50, METHOD_BUFFERED, FILE_WRITE_DATA) // FILE_ZERO_DATA_INFORMATION,
                FsctlSetZeroData = 0x000980C8,

                /// <summary>
                /// Access 1 (read), function 51, method 3 (neither): 0x4000 | 0xCC | 3 = 0x40CF in
                /// the low word.
                /// </summary>
                FsctlQueryAllocatedRanges = 0x000940CF,

                // #define FSCTL_ENABLE_UPGRADE                CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 52, METHOD_BUFFERED, FILE_WRITE_DATA)
                FsctlEnableUpgrade = 0x000980D0,

                // #define FSCTL_SET_ENCRYPTION                CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 53, METHOD_NEITHER, FILE_ANY_ACCESS) // ENCRYPTION_BUFFER, DECRYPTION_STATUS_BUFFER
                FsctlSetEncryption = 0x000900D7,

                // #define FSCTL_ENCRYPTION_FSCTL_IO           CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 54, METHOD_NEITHER, FILE_ANY_ACCESS)
                FsctlEncryptionFsctlIo = 0x000900DB,

                // #define FSCTL_WRITE_RAW_ENCRYPTED           CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 55, METHOD_NEITHER, FILE_SPECIAL_ACCESS) // EXTENDED_ENCRYPTED_DATA_INFO,
                FsctlWriteRawEncrypted = 0x000900DF,

                // #define FSCTL_READ_RAW_ENCRYPTED            CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 56, METHOD_NEITHER, FILE_SPECIAL_ACCESS) // REQUEST_RAW_ENCRYPTED_DATA, EXTENDED_ENCRYPTED_DATA_INFO,
                FsctlReadRawEncrypted = 0x000900E3,

                // #define FSCTL_CREATE_USN_JOURNAL            CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 57, METHOD_NEITHER, FILE_ANY_ACCESS) // CREATE_USN_JOURNAL_DATA
                FsctlCreateUsnJournal = 0x000900E7,

                // #define FSCTL_READ_FILE_USN_DATA            CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 58, METHOD_NEITHER, FILE_ANY_ACCESS) // Read the Usn Record for a file
                FsctlReadFileUsnData = 0x000900EB,

                // #define FSCTL_WRITE_USN_CLOSE_RECORD        CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 59, METHOD_NEITHER, FILE_ANY_ACCESS) // Generate a close usn record
                FsctlWriteUsnCloseRecord = 0x000900EF,

                /// <summary>
                /// Function 60, buffered, access 0.
                /// </summary>
                FsctlExtendVolume = 0x000900F0,

                // #define FSCTL_QUERY_USN_JOURNAL             CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 61, METHOD_BUFFERED, FILE_ANY_ACCESS)
                FsctlQueryUsnJournal = 0x000900F4,

                // #define FSCTL_DELETE_USN_JOURNAL            CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 62, METHOD_BUFFERED, FILE_ANY_ACCESS)  // DELETE_USN_JOURNAL_DATA
                FsctlDeleteUsnJournal = 0x000900F8,

                // #define FSCTL_MARK_HANDLE                   CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 63, METHOD_BUFFERED, FILE_ANY_ACCESS)  // MARK_HANDLE_INFO
                FsctlMarkHandle = 0x000900FC,

                // #define FSCTL_SIS_COPYFILE                  CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 64, METHOD_BUFFERED, FILE_ANY_ACCESS)
                FsctlSisCopyFile = 0x00090100,

                // #define FSCTL_SIS_LINK_FILES                CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 65, METHOD_BUFFERED, FILE_READ_DATA | FILE_WRITE_DATA)
                FsctlSisLinkFiles = 0x0009C104,

                // #define FSCTL_HSM_MSG                       CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 66, METHOD_BUFFERED, FILE_READ_DATA | FILE_WRITE_DATA)
                FsctlHsmMsg = 0x0009C108,

                // #define FSCTL_NSS_CONTROL                   CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 67, METHOD_BUFFERED, FILE_WRITE_DATA)
                FsctlNssControl = 0x0009810C,

                /// <summary>
                /// Access 3, function 68, method 3: 0xC000 | 0x110 | 3 = 0xC113 in the low word.
                /// </summary>
                FsctlHsmData = 0x0009C113,

                // #define FSCTL_RECALL_FILE                   CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 69, METHOD_NEITHER, FILE_ANY_ACCESS)
                FsctlRecallFile = 0x00090117,

                // #define FSCTL_NSS_RCONTROL                  CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 70, METHOD_BUFFERED, FILE_READ_DATA)     // Relative to NSS
                FsctlNssRcontrol = 0x00094118,




                // #define VIDEO_QUERY_SUPPORTED_BRIGHTNESS    CTL_CODE(FILE_DEVICE_VIDEO, 0x125, METHOD_BUFFERED, FILE_ANY_ACCESS)
                VideoQuerySupportedBrightness = 0x00230494,

                // #define VIDEO_QUERY_DISPLAY_BRIGHTNESS      CTL_CODE(FILE_DEVICE_VIDEO, 0x126, METHOD_BUFFERED, FILE_ANY_ACCESS)
                VideoQueryDisplayBrightness = 0x00230498,

                // #define VIDEO_SET_DISPLAY_BRIGHTNESS        CTL_CODE(FILE_DEVICE_VIDEO, 0x127, METHOD_BUFFERED, FILE_ANY_ACCESS)
                VideoSetDisplayBrightness = 0x0023049C,
            }

            /// <summary>
            /// The four transfer methods that form the low two bits of an I/O control code. They
            /// are the numbers 0 to 3, not separate bits.
            /// </summary>
            [Flags]
            public enum EMethod : uint
            {
                Buffered = 0,
                InDirect = 1,
                OutDirect = 2,
                Neither = 3
            }

            /// <summary>
            /// Layout of the level-100 record from NetWkstaGetInfo. LayoutKind.Sequential maps
            /// fields by position, so field order and types must match the native structure. Both
            /// strings are pointers to UTF-16 text.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
            public struct WKSTA_INFO_100
            {
                public int PlatformID;
                [MarshalAs(UnmanagedType.LPWStr)]
                public string ComputerName;
                [MarshalAs(UnmanagedType.LPWStr)]
                public string LanGroup;
                public int OSMajorVersion;
                public int OSMinorVersion;
            }
        }

        // [Policy] http://support.microsoft.com/kb/313075
        // [Policy] http://support.microsoft.com/kb/310047
        // [Policy] http://support.microsoft.com/kb/810005
        // [Policy] http://www.installsite.org/pages/en/isnews/200111/index.htm
        public enum HardLinkFailureBehavior
        {
            Error,  // No attempt made to do copy.
            Copy,   // Failure to make a hard link will instead trigger a file copy.
            Move,   // If the hard link fails because there is already a file there, it will move the file out of the way before the file copy.
            Unlink  // An existing file at the target is removed first; failure to make the hard link is an error.
        }
    }
}
