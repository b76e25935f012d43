// One class under the names its callers use. The older parts (002 and those written with it) name these helpers from
// Talmevel.Shared, or without importing Talmevel.Common; the newer parts import Talmevel.Common and
// Talmevel.Common.SafeTimer. These aliases let every file reach the one class by its simple name.
global using AsyncHelper = Talmevel.Shared.AsyncHelper;
global using ChkArg = Talmevel.Common.ChkArg;
global using ChkExpect = Talmevel.Common.ChkExpect;
global using ContentStoreArguments = Talmevel.Storage.ContentStore.Common.ContentStoreArguments;
global using ContentStoreArgumentsWithoutPassword = Talmevel.Storage.ContentStore.Common.ContentStoreArgumentsWithoutPassword;
global using LanguageHelpers = Talmevel.Common.Helpers.LanguageHelpers;
global using SafeDisposable = Talmevel.Common.SafeDisposable;
global using SafeTimer = Talmevel.Common.SafeTimer.SafeTimer;
global using ScratchSpace = Talmevel.Storage.Scratch.ScratchSpace;
global using TalmevelGuid = Talmevel.Shared.TalmevelGuid;
global using Win32 = Talmevel.Common.Win32;
