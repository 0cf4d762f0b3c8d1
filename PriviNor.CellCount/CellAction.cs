using System.Drawing;

using PriviNor.Masks;

namespace PriviNor.CellCount
{
    public enum CompileResults
    {
        matchedLive = 1,
        matchedDead = 2,
        misinterpretedLiveDead = 4,
        misinterpretedDeadLive = 8,
        missedLive = 16,
        missedDead = 32,
        extraLive = 64,
        extraDead = 128,
        uncertain = 256,
        /// <summary>
        /// Equal to 4|8|16|32|64|128, which is every outcome except matched and uncertain.
        /// </summary>
        mismatched = 252,
    }

    public enum CellPlot
    {
        None = 0,
        PlotLineLive = 2,
        PlotLineDead = 4,
        FoundLiveBestPlane = 8,
        FoundCellExtra = 112,
    }

    public enum CellCondition
    {
        FoundDeadOnEdge = 1,
        FoundDeadTooBigZ_Stack = 2,
        FoundDeadNotInitialZ_Stack = 3,
        FoundLiveZ_StackPlane = 4,
        FoundDeadZ_StackOutFocusPlane = 5,
        FoundDeadLostZ_StackSearchPlane = 6,
        None = 7,
    }

    public enum CellActions
    {
	    None = 1,
	    AddLive = 2, 
	    AddDead = 4, 
	    AddUncertain = 8, 
	    ChangeLive = 16, 
	    ChangeDead = 32,  
	    ChangeUncertain = 64,
	    Remove = 128, 

        // The names the program uses.
        StarterOption = None,
        Add_Live = AddLive,
        Add_Dead = AddDead,
        ChangeToLive = ChangeLive,
        ChangeToDead = ChangeDead,
        Delete = Remove,
    }

    /// <summary>
    /// The combined values are bit unions, for example live_dead = 2|4. Code elsewhere tests
    /// membership by checking that a status is a subset of the requested flags.
    /// Flag values: live, dead, justCell and uncertain are separate bits, so a combined member is a
    /// bitwise OR of them, e.g. live_dead is 2 | 4 = 6.
    /// </summary>
    public enum CellLivingStatus
    {
        none = 0,
        notCell = 1,
        live = 2,
        dead = 4,
        live_dead = 6,
        justCell = 8,
        live_dead_justCell = 14,
        uncertain = 16,
        live_dead_uncertain = 22,
        live_dead_justCell_uncertain = 30,

        // The names the program uses: justCell is the total (any cell) bin, live_dead_justCell
        // the whole population.
        None = none,
        Not_Available = none,
        Live = live,
        LiveCell = live,
        CellLivingStatusLiveCell = live,
        Dead = dead,
        DeadCell = dead,
        CellLivingStatusDeadCell = dead,
        BiLivingCell = justCell,
        CellLivingStatusTotalCell = justCell,
        Total = live_dead_justCell,
    }

    public enum FittingInfo
    {
        Created = 1,
        BestListFitting = 2,
        SizeOrderedFitting = 4,
        ExtraFitAttempts = 8,
        SplitDuringFitting = 64,
        /// <summary>
        /// A value of 6 equals BestListFitting|SizeOrderedFitting, so it is not a separate bit.
        /// </summary>
        SplitBeforeFitting = 6,
    }

    public interface ICellRecord
    {
        /// <summary>
        /// The raw on-disk bytes: 16 for a V1 record and 18 for a V2 record.
        /// </summary>
        byte[] Block { get; set; }
        int number { get; }
        Rectangle GetRectagle();
        int CellSize();
        CellLivingStatus Status { get; }
        string OutString();
    }
}
