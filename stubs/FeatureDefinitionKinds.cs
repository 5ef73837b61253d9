// Stand-in for the civil-design suite's content-management types, which no machine here has:
// the sixteen feature definition kinds. Scalars are attributes; a value whose "Specified" flag is
// false is left out of the XML.
using System.Xml.Serialization;

namespace Bentley.OpenRoads.ContentManagementShuttle
{
    public class ApplicationFeatureDefinitions
    {
        [XmlElement("PointFeatureDefinition", typeof(PointFeatureDefinition))]
        [XmlElement("LinearFeatureDefinition", typeof(LinearFeatureDefinition))]
        [XmlElement("AlignmentFeatureDefinition", typeof(AlignmentFeatureDefinition))]
        [XmlElement("SuperelevationFeatureDefinition", typeof(SuperelevationFeatureDefinition))]
        [XmlElement("CorridorFeatureDefinition", typeof(CorridorFeatureDefinition))]
        [XmlElement("LinearTemplateFeatureDefinition", typeof(LinearTemplateFeatureDefinition))]
        [XmlElement("SurfaceTemplateFeatureDefinition", typeof(SurfaceTemplateFeatureDefinition))]
        [XmlElement("TerrainFeatureDefinition", typeof(TerrainFeatureDefinition))]
        [XmlElement("MeshFeatureDefinition", typeof(MeshFeatureDefinition))]
        [XmlElement("SurveyFeatureDefinition", typeof(SurveyFeatureDefinition))]
        [XmlElement("SlopeTraceFeatureDefinition", typeof(SlopeTraceFeatureDefinition))]
        [XmlElement("AquaplaningFeatureDefinition", typeof(AquaplaningFeatureDefinition))]
        [XmlElement("TurnoutFeatureDefinition", typeof(TurnoutFeatureDefinition))]
        [XmlElement("CrossingFeatureDefinition", typeof(CrossingFeatureDefinition))]
        [XmlElement("CantFeatureDefinition", typeof(CantFeatureDefinition))]
        [XmlElement("SightVisibilitySectionFeatureDefinition", typeof(SightVisibilitySectionFeatureDefinition))]
        public object Item;
    }

    public abstract class ApplicationFeatureDefinition
    {
        [XmlAttribute] public string ApplicationObjectSettingsProviderName;
    }

    public abstract class TaggedFeatureDefinition : ApplicationFeatureDefinition
    {
        [XmlElement] public TaggedFeatureRef[] TaggedFeatureSymbologyRef;
    }

    public class PointFeatureDefinition : TaggedFeatureDefinition { }

    public class CantFeatureDefinition : TaggedFeatureDefinition { }

    public class SlopeTraceFeatureDefinition : TaggedFeatureDefinition { }

    public class SightVisibilitySectionFeatureDefinition : TaggedFeatureDefinition { }

    public class LinearFeatureDefinition : TaggedFeatureDefinition
    {
        [XmlAttribute] public bool AlignmentObjectSettingsCreateTemplateGeometry;
        [XmlIgnore] public bool AlignmentObjectSettingsCreateTemplateGeometrySpecified;
    }

    public class AlignmentFeatureDefinition : TaggedFeatureDefinition
    {
        [XmlAttribute] public string AlignmentObjectSettingsCorridorTemplate;
    }

    public class SuperelevationFeatureDefinition : TaggedFeatureDefinition
    {
        [XmlAttribute] public bool SuperElevationObjectSettingsDisplayFill;
        [XmlIgnore] public bool SuperElevationObjectSettingsDisplayFillSpecified;
        [XmlAttribute] public bool SuperElevationObjectSettingsEnableGradient;
        [XmlIgnore] public bool SuperElevationObjectSettingsEnableGradientSpecified;
        [XmlElement] public FeatureRef[] ElementTemplateRef;
    }

    public class TerrainFeatureDefinition : TaggedFeatureDefinition
    {
        [XmlAttribute] public int TerrainObjectSettingsVolumeOption;
        [XmlIgnore] public bool TerrainObjectSettingsVolumeOptionSpecified;
    }

    public class MeshFeatureDefinition : TaggedFeatureDefinition
    {
        [XmlAttribute] public int MeshObjectSettingsVolumeOption;
        [XmlIgnore] public bool MeshObjectSettingsVolumeOptionSpecified;
        [XmlAttribute] public decimal MeshObjectSettingsCutFactor;
        [XmlIgnore] public bool MeshObjectSettingsCutFactorSpecified;
        [XmlAttribute] public decimal MeshObjectSettingsFillFactor;
        [XmlIgnore] public bool MeshObjectSettingsFillFactorSpecified;
        [XmlAttribute] public bool MeshObjectSettingsSplitMaterial;
        [XmlIgnore] public bool MeshObjectSettingsSplitMaterialSpecified;
        [XmlElement] public FeatureRef[] FeatureSymbologyRef;
    }

    public class SurveyFeatureDefinition : TaggedFeatureDefinition
    {
        [XmlAttribute] public int PROP_TMAttributeType;
        [XmlIgnore] public bool PROP_TMAttributeTypeSpecified;
        [XmlAttribute] public int PROP_Zone;
        [XmlIgnore] public bool PROP_ZoneSpecified;
        [XmlAttribute] public string PROP_AlphaCode;
        [XmlAttribute] public string PROP_NumericCode;
    }

    public class AquaplaningFeatureDefinition : TaggedFeatureDefinition
    {
        [XmlAttribute] public int FlowLineSettingsFormulaOption;
        [XmlIgnore] public bool FlowLineSettingsFormulaOptionSpecified;
    }

    public class CorridorFeatureDefinition : ApplicationFeatureDefinition
    {
        [XmlAttribute] public decimal CorridorObjectSettings_TemplateDropIntervalMultiplier;
        [XmlIgnore] public bool CorridorObjectSettings_TemplateDropIntervalMultiplierSpecified;
        [XmlAttribute] public bool CorridorObjectSettings_HorizontalCardinalPointsDisplay;
        [XmlIgnore] public bool CorridorObjectSettings_HorizontalCardinalPointsDisplaySpecified;
        [XmlAttribute] public bool CorridorObjectSettings_VerticalCardinalPointsDisplay;
        [XmlIgnore] public bool CorridorObjectSettings_VerticalCardinalPointsDisplaySpecified;
        [XmlAttribute] public bool CorridorObjectSettings_ExternalControlPointsDisplay;
        [XmlIgnore] public bool CorridorObjectSettings_ExternalControlPointsDisplaySpecified;
        [XmlAttribute] public bool CorridorObjectSettings_DensifyHorizontal;
        [XmlIgnore] public bool CorridorObjectSettings_DensifyHorizontalSpecified;
        [XmlAttribute] public bool CorridorObjectSettings_DensifyVertical;
        [XmlIgnore] public bool CorridorObjectSettings_DensifyVerticalSpecified;
        [XmlAttribute] public bool CorridorObjectSettings_EnableClipping;
        [XmlIgnore] public bool CorridorObjectSettings_EnableClippingSpecified;
        [XmlAttribute] public bool CorridorObjectSettings_EnablePerpendicularTemplateDrops;
        [XmlIgnore] public bool CorridorObjectSettings_EnablePerpendicularTemplateDropsSpecified;
        [XmlAttribute] public bool CorridorObjectSettings_TopMeshDisplay;
        [XmlIgnore] public bool CorridorObjectSettings_TopMeshDisplaySpecified;
        [XmlAttribute] public bool CorridorObjectSettings_BottomMeshDisplay;
        [XmlIgnore] public bool CorridorObjectSettings_BottomMeshDisplaySpecified;
        [XmlAttribute] public bool CorridorObjectSettings_ComponentsDisplay;
        [XmlIgnore] public bool CorridorObjectSettings_ComponentsDisplaySpecified;
        [XmlAttribute] public bool CorridorObjectSettings_LinearFeaturesDisplay;
        [XmlIgnore] public bool CorridorObjectSettings_LinearFeaturesDisplaySpecified;
        [XmlAttribute] public bool CorridorObjectSettings_IncludeNullPointLinearFeaturesDisplay;
        [XmlIgnore] public bool CorridorObjectSettings_IncludeNullPointLinearFeaturesDisplaySpecified;
        [XmlAttribute] public bool CorridorObjectSettings_MajorContourDisplay;
        [XmlIgnore] public bool CorridorObjectSettings_MajorContourDisplaySpecified;
        [XmlAttribute] public decimal CorridorObjectSettings_MajorContourInterval;
        [XmlIgnore] public bool CorridorObjectSettings_MajorContourIntervalSpecified;
        [XmlAttribute] public bool CorridorObjectSettings_MinorContourDisplay;
        [XmlIgnore] public bool CorridorObjectSettings_MinorContourDisplaySpecified;
        [XmlAttribute] public decimal CorridorObjectSettings_MinorContourInterval;
        [XmlIgnore] public bool CorridorObjectSettings_MinorContourIntervalSpecified;
        [XmlAttribute] public bool CorridorObjectSettings_TransverseDisplay;
        [XmlIgnore] public bool CorridorObjectSettings_TransverseDisplaySpecified;
        [XmlAttribute] public decimal CorridorObjectSettings_CorridorHandleLengthFactor;
        [XmlIgnore] public bool CorridorObjectSettings_CorridorHandleLengthFactorSpecified;
        [XmlAttribute] public decimal CorridorObjectSettings_CorridorHandleSpacing;
        [XmlIgnore] public bool CorridorObjectSettings_CorridorHandleSpacingSpecified;
        [XmlAttribute] public decimal CorridorObjectSettings_TemplateDropHandleLengthFactor;
        [XmlIgnore] public bool CorridorObjectSettings_TemplateDropHandleLengthFactorSpecified;
        [XmlAttribute] public decimal CorridorObjectSettings_SingleStationDropHandleLengthFactor;
        [XmlIgnore] public bool CorridorObjectSettings_SingleStationDropHandleLengthFactorSpecified;
        [XmlAttribute] public decimal CorridorObjectSettings_TransitionHandleLengthFactor;
        [XmlIgnore] public bool CorridorObjectSettings_TransitionHandleLengthFactorSpecified;
        [XmlElement] public FeatureRef[] FeatureDefinitionRef;
        [XmlElement] public FeatureRef[] ElementTemplateRef;
    }

    public class LinearTemplateFeatureDefinition : ApplicationFeatureDefinition
    {
        [XmlAttribute] public bool LinearTemplateObjectSettings_EnableClipping;
        [XmlIgnore] public bool LinearTemplateObjectSettings_EnableClippingSpecified;
        [XmlAttribute] public bool LinearTemplateObjectSettings_EnablePerpendicularTemplateDrops;
        [XmlIgnore] public bool LinearTemplateObjectSettings_EnablePerpendicularTemplateDropsSpecified;
        [XmlAttribute] public bool LinearTemplateObjectSettings_ExternalControlPoints;
        [XmlIgnore] public bool LinearTemplateObjectSettings_ExternalControlPointsSpecified;
        [XmlAttribute] public bool LinearTemplateObjectSettings_TopMeshDisplay;
        [XmlIgnore] public bool LinearTemplateObjectSettings_TopMeshDisplaySpecified;
        [XmlAttribute] public bool LinearTemplateObjectSettings_BottomMeshDisplay;
        [XmlIgnore] public bool LinearTemplateObjectSettings_BottomMeshDisplaySpecified;
        [XmlAttribute] public bool LinearTemplateObjectSettings_ComponentsDisplay;
        [XmlIgnore] public bool LinearTemplateObjectSettings_ComponentsDisplaySpecified;
        [XmlAttribute] public bool LinearTemplateObjectSettings_LinearFeaturesDisplay;
        [XmlIgnore] public bool LinearTemplateObjectSettings_LinearFeaturesDisplaySpecified;
        [XmlAttribute] public bool LinearTemplateObjectSettings_IncludeNullPointLinearFeaturesDisplay;
        [XmlIgnore] public bool LinearTemplateObjectSettings_IncludeNullPointLinearFeaturesDisplaySpecified;
        [XmlAttribute] public bool LinearTemplateObjectSettings_MajorContoursDisplay;
        [XmlIgnore] public bool LinearTemplateObjectSettings_MajorContoursDisplaySpecified;
        [XmlAttribute] public decimal LinearTemplateObjectSettings_MajorContourInterval;
        [XmlIgnore] public bool LinearTemplateObjectSettings_MajorContourIntervalSpecified;
        [XmlAttribute] public bool LinearTemplateObjectSettings_MinorContoursDisplay;
        [XmlIgnore] public bool LinearTemplateObjectSettings_MinorContoursDisplaySpecified;
        [XmlAttribute] public decimal LinearTemplateObjectSettings_MinorContourInterval;
        [XmlIgnore] public bool LinearTemplateObjectSettings_MinorContourIntervalSpecified;
        [XmlAttribute] public bool LinearTemplateObjectSettings_TransverseDisplay;
        [XmlIgnore] public bool LinearTemplateObjectSettings_TransverseDisplaySpecified;
        [XmlAttribute] public decimal LinearTemplateObjectSettings_CorridorHandleLengthFactor;
        [XmlIgnore] public bool LinearTemplateObjectSettings_CorridorHandleLengthFactorSpecified;
        [XmlAttribute] public decimal LinearTemplateObjectSettings_CorridorHandleSpacing;
        [XmlIgnore] public bool LinearTemplateObjectSettings_CorridorHandleSpacingSpecified;
        [XmlAttribute] public decimal LinearTemplateObjectSettings_TemplateDropHandleLengthFactor;
        [XmlIgnore] public bool LinearTemplateObjectSettings_TemplateDropHandleLengthFactorSpecified;
        [XmlElement] public FeatureRef[] FeatureDefinitionRef;
        [XmlElement] public FeatureRef[] ElementTemplateRef;
    }

    public class SurfaceTemplateFeatureDefinition : ApplicationFeatureDefinition
    {
        [XmlAttribute] public bool SurfaceTemplateObjectSettings_3dLinearFeaturesDisplay;
        [XmlIgnore] public bool SurfaceTemplateObjectSettings_3dLinearFeaturesDisplaySpecified;
        [XmlAttribute] public bool SurfaceTemplateObjectSettings_TopMeshDisplay;
        [XmlIgnore] public bool SurfaceTemplateObjectSettings_TopMeshDisplaySpecified;
        [XmlAttribute] public bool SurfaceTemplateObjectSettings_BottomMeshDisplay;
        [XmlIgnore] public bool SurfaceTemplateObjectSettings_BottomMeshDisplaySpecified;
        [XmlAttribute] public bool SurfaceTemplateObjectSettings_ComponentsDisplay;
        [XmlIgnore] public bool SurfaceTemplateObjectSettings_ComponentsDisplaySpecified;
        [XmlAttribute] public bool SurfaceTemplateObjectSettings_MajorContourDisplay;
        [XmlIgnore] public bool SurfaceTemplateObjectSettings_MajorContourDisplaySpecified;
        [XmlAttribute] public int SurfaceTemplateObjectSettings_MajorContourInterval;
        [XmlIgnore] public bool SurfaceTemplateObjectSettings_MajorContourIntervalSpecified;
        [XmlAttribute] public bool SurfaceTemplateObjectSettings_MinorContourDisplay;
        [XmlIgnore] public bool SurfaceTemplateObjectSettings_MinorContourDisplaySpecified;
        [XmlAttribute] public int SurfaceTemplateObjectSettings_MinorContourInterval;
        [XmlIgnore] public bool SurfaceTemplateObjectSettings_MinorContourIntervalSpecified;
        [XmlElement] public FeatureRef[] FeatureDefinitionRef;
    }

    public abstract class BaseTurnoutFeatureDefinition : TaggedFeatureDefinition
    {
        [XmlAttribute] public string ECBaseTurnout_Type;
        [XmlAttribute] public string ECBaseTurnout_Name;
        [XmlAttribute] public string ECBaseTurnout_Description;
        [XmlAttribute] public string ECBaseTurnout_BendingMethod;
        [XmlAttribute] public string ECBaseTurnout_LengthAlong;
        [XmlAttribute] public decimal ECBaseTurnout_MininumBendingRadius;
        [XmlIgnore] public bool ECBaseTurnout_MininumBendingRadiusSpecified;
        [XmlElement] public Bentley_Civil__Model_Rail_ContentManagementECBaseTurnoutBranchObjectSettings[] Bentley_Civil__Model_Rail_ContentManagementRailBaseTurnoutSettings__Branch;
    }

    public class TurnoutFeatureDefinition : BaseTurnoutFeatureDefinition { }

    public class CrossingFeatureDefinition : BaseTurnoutFeatureDefinition { }

    public class Bentley_Civil__Model_Rail_ContentManagementECBaseTurnoutBranchObjectSettings
    {
        [XmlAttribute] public decimal ECBaseTurnoutBranchObjectSettings_TheoreticalToActual;
        [XmlIgnore] public bool ECBaseTurnoutBranchObjectSettings_TheoreticalToActualSpecified;
        [XmlAttribute] public decimal ECBaseTurnoutBranchObjectSettings_LengthAlongMainline;
        [XmlIgnore] public bool ECBaseTurnoutBranchObjectSettings_LengthAlongMainlineSpecified;
        [XmlAttribute] public decimal ECBaseTurnoutBranchObjectSettings_Length0To2;
        [XmlIgnore] public bool ECBaseTurnoutBranchObjectSettings_Length0To2Specified;
        [XmlAttribute] public decimal ECBaseTurnoutBranchObjectSettings_Length0To3;
        [XmlIgnore] public bool ECBaseTurnoutBranchObjectSettings_Length0To3Specified;
        [XmlAttribute] public decimal ECBaseTurnoutBranchObjectSettings_RatioAt0;
        [XmlIgnore] public bool ECBaseTurnoutBranchObjectSettings_RatioAt0Specified;
        [XmlAttribute] public decimal ECBaseTurnoutBranchObjectSettings_RatioAt1;
        [XmlIgnore] public bool ECBaseTurnoutBranchObjectSettings_RatioAt1Specified;
        [XmlAttribute] public decimal ECBaseTurnoutBranchObjectSettings_DistanceLLSlpr;
        [XmlIgnore] public bool ECBaseTurnoutBranchObjectSettings_DistanceLLSlprSpecified;
        [XmlAttribute] public bool ECBaseTurnoutBranchObjectSettings_LeadingLinear;
        [XmlIgnore] public bool ECBaseTurnoutBranchObjectSettings_LeadingLinearSpecified;
        [XmlElement] public Bentley_Civil__Model_Rail_ContentManagementECBaseTurnoutElementObjectSettings[] Bentley_Civil__Model_Rail_ContentManagementRailBaseTurnoutSettingsBranch__Element;
    }

    public class Bentley_Civil__Model_Rail_ContentManagementECBaseTurnoutElementObjectSettings
    {
        [XmlAttribute] public decimal ECBaseTurnoutElementObjectSettings_Length;
        [XmlIgnore] public bool ECBaseTurnoutElementObjectSettings_LengthSpecified;
        [XmlAttribute] public decimal ECBaseTurnoutElementObjectSettings_EntranceRadius;
        [XmlIgnore] public bool ECBaseTurnoutElementObjectSettings_EntranceRadiusSpecified;
        [XmlAttribute] public decimal ECBaseTurnoutElementObjectSettings_ExitRadius;
        [XmlIgnore] public bool ECBaseTurnoutElementObjectSettings_ExitRadiusSpecified;
    }
}
