unsafe partial class Module1
{
    /// <summary>
    /// Rounds to the nearest multiple of f_iBase, with halves going away from zero. It adds half
    /// the base, signed like the input, and lets integer division truncate toward zero. For
    /// example, 7 and 4 give 9/4*4 = 8, and -7 and 4 give -9/4*4 = -8. A zero base throws
    /// DivideByZeroException.
    /// </summary>
    internal static int RoundToNearestMultiple(int f_iInput, int f_iBase)
    {
        int halfBase;
        if (f_iInput >= 0) {
            halfBase = f_iBase / 2;
        } else {
            halfBase = f_iBase / -2;
        }
        return ((halfBase + f_iInput) / f_iBase) * f_iBase;
    }

    internal static Talmevel.Media.CGraphWrapper CreateGraphWrapper()
    {
        return new Talmevel.Media.CGraphWrapperImpl();
    }

    internal static int PushPinBitmapSetNotify(CPushPinBitmapSet* pin, IBaseFilter* pSelf, tagQuality q)
    {
        return -2147467259;
    }

    /// <summary>
    /// Runs Euclid's remainder loop until one operand reaches zero, then returns the other. For
    /// example, 12 and 18 go to 12 and 6, then to 6 and 0, and the result is 6. A zero input
    /// returns the other input, and two zeros return 0.
    /// </summary>
    internal static uint GreatestCommonDivisor(uint f_tFirst, uint f_tSecond)
    {
        uint first = f_tFirst;
        uint second = f_tSecond;
        while (first != 0 && second != 0) {
            if (first > second) {
                uint previous = first;
                first = second;
                second = previous % second;
            } else {
                second = second % first;
            }
        }
        return second != 0 ? second : first;
    }

    internal static TalmevelFrameRate* InitFrameRate(TalmevelFrameRate* frameRate, double f_dValue)
    {
        // Hands the overload the fixed third argument 3u, then returns the caller's pointer so the
        // call can be used as an expression.
        InitFrameRate(frameRate, f_dValue, 3u);
        return frameRate;
    }

    internal static int CreateConnectedFilter(IGraphBuilder* f_pGraph, ICaptureGraphBuilder2* f_pBuilder, IUnknown* f_pUpstream, IBaseFilter* f_pDownstream, _GUID f_uuidNewFilterCLSID, char* f_wszNewFilterLabel, IBaseFilter** f_ppNewFilter)
    {
        // Same as the full overload, with GUID_NULL filled in for the extra GUID argument.
        return CreateConnectedFilter(f_pGraph, f_pBuilder, f_pUpstream, f_pDownstream, f_uuidNewFilterCLSID, GUID_NULL, f_wszNewFilterLabel, f_ppNewFilter);
    }

    internal static int MediaInfoDetectorQueryObject(CMediaInfoDetector* detector, _GUID* f_uuidObjID, void** f_ppObj)
    {
        return -2147467263;
    }

    internal static int CreateMediaInfoDetector(char* f_wszFilename, Talmevel.Shared.Media.ProgressSettings f_pProgressSettings, CMediaInfoDetector** f_ppNewInstance)
    {
        return CreateMediaInfoDetector(f_wszFilename, null, f_pProgressSettings, f_ppNewInstance);
    }

    internal static int FrameratesAreRoughlyEqual(double f_dLHFrameRate, double f_dRHFrameRate)
    {
        int result;
        // Both bounds are inclusive, so 29.5 against 30 still counts as equal. The result is 1 or
        // 0, not a bool.
        if (f_dLHFrameRate <= (f_dRHFrameRate + 0.5) && f_dLHFrameRate >= (f_dRHFrameRate - 0.5)) {
            result = 1;
        } else {
            result = 0;
        }
        return result;
    }

    /// <summary>
    /// Returns 2 for 16:9, 1 for 4:3 and 0 for 3:2. Exact integer matches are tried first, for
    /// example 1920x1080 gives 2 and 720x480 gives 0. A width and height of 0x0 match the first
    /// test and give 2.
    /// </summary>
    internal static uint ClassifyAspectRatio(uint f_dwWidth, uint f_dwHeight)
    {
        uint ratioClass;
        if (0 == (f_dwWidth & 15) && f_dwHeight == ((f_dwWidth >> 4) * 9)) {
            ratioClass = 2;
        } else if (0 == (f_dwWidth & 3) && f_dwHeight == ((f_dwWidth >> 2) * 3)) {
            ratioClass = 1;
        } else {
            uint third = f_dwWidth / 3;
            if (0 == (f_dwWidth - (third * 3)) && f_dwHeight == (third * 2)) {
                ratioClass = 0;
            } else if (0 == f_dwHeight) {
                ratioClass = 1;
            } else {
                // Picks the closest of the three ratios, and on a tie the earlier candidate wins.
                // For example, 720x576 gives 1.25, which is nearest 4:3, so the result is 1.
                double ratio = (double)f_dwWidth / (double)f_dwHeight;
                double bestDistance = System.Math.Abs(ratio - 1.7777777777777777);
                ratioClass = 2;
                double distance = System.Math.Abs(ratio - 1.3333333333333333);
                if (distance < bestDistance) {
                    bestDistance = distance;
                    ratioClass = 1;
                }
                if (System.Math.Abs(ratio - 1.5) < bestDistance) {
                    ratioClass = 0;
                }
            }
        }
        return ratioClass;
    }

    internal static int ProgressTrackerQueryObject(CProgressTracker* tracker, _GUID* f_uuidObjID, void** f_ppObj)
    {
        return -2147467263;
    }

    internal static void LogNativeTrace(uint f_dwTraceLevel, char* f_wszTraceMsg)
    {
        string message = new string(f_wszTraceMsg);
        // Only levels 1, 2 and 4 get their own severity. Every other level, including 3, is logged
        // as verbose.
        switch (f_dwTraceLevel) {
            case 1:
                Talmevel.LoggerLib.NativeLogger.Error(message, new object[0]);
                break;
            case 2:
                Talmevel.LoggerLib.NativeLogger.Warning(message, new object[0]);
                break;
            case 4:
                Talmevel.LoggerLib.NativeLogger.Info(message, new object[0]);
                break;
            default:
                Talmevel.LoggerLib.NativeLogger.Verbose(message, new object[0]);
                break;
        }
    }

    internal static void ManagedLoggerLogExport(uint f_dwTraceLevel, char* f_szString)
    {
        LogNativeTrace(f_dwTraceLevel, f_szString);
    }
}
