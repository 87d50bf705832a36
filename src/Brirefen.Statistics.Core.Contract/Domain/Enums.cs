namespace Brirefen.Statistics.Core.Contract.Domain
{
    /// <summary>Filter types; names are those of EDomainFilterType, which CastEnum maps to by name.</summary>
    public enum EFilterType
    {
        /// <summary>
        /// Undefined = 0 is the value of an unset field. The others are numbered in order, so
        /// inserting a member renumbers every member after it.
        /// </summary>
        Undefined = 0,
        MaterialStateType,
        MaterialStateForm,
        RawMaterialProcessType,
        RawMaterialBlendRatio,
        YarnApplication,
        FabricApplication,
        DimensionDefinition,
        BrirefenProduct,
        BrirefenProductCharacteristic,
        ProcessSequence,
        InteractiveTable,
        MaterialState,

        // No EDomainFilterType twin: CastEnum gives EDomainFilterType.Undefined for these.
        RawMaterialType,
        Count,
        YarnCount,
        Section,
        SliverType,
        YarnType,
        YarnConeWinding,
        Filling,
        MachinePosition,
        BrirefenStatisticsClearingAnalysis,
        BrirefenStatisticsStandardClassification,
        BrirefenStatisticsMultiCut,
        RawMaterialBlendClearerCutterSelection,
        RawMaterialBlendVelmetroSensorSelection
    }

    /// <summary>Fineness operators; names are those of EDomainOperator.</summary>
    public enum ECoreOperator
    {
        Undefined = 0,
        LessThanOrEqual,
        GreaterThan,

        // No EDomainOperator twin (CastEnum gives EDomainOperator.Undefined); nothing sets it.
        NoDistinction
    }

    /// <summary>View modes; names are those of EDomainViewMode.</summary>
    public enum EViewMode
    {
        Undefined = 0,
        ChartAndTable,
        Processing,
        InteractiveTable
    }

    /// <summary>Default view types; names are those of EDomainViewType.</summary>
    public enum EViewType
    {
        Undefined = 0,
        Charts,
        Tables
    }

    /// <summary>Icon resolutions; the name is the resolution the icon entries store.</summary>
    public enum EDisplayResolution
    {
        /// <summary>
        /// IconData compares resolution text with nameof(Orig), ignoring case. Renaming Orig
        /// therefore changes which icons count as SVG.
        /// </summary>
        Ldpi,
        Ref,
        Pdpi,
        Hdpi,
        x4,
        x8,
        Orig,
        Large
    }

    /// <summary>
    /// Members are numbered from 0, so an unset value reads as UpToDate.
    /// </summary>
    public enum EStatisticsDataUpdateState
    {
        UpToDate,
        Stale,
        Error
    }
}
