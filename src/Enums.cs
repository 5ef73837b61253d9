/*
 * Enumerations whose members act as keys and codes: TagType, ETType, FDType and AnnotationTagType
 * each index one of Helper's string tables, FeatureType and GeometryAspectType are passed to
 * Helper's reference factories, and VolumeOption and TMAttributeTypeOption name int settings of
 * feature definitions. No member has an explicit value, so each value is its position counted from
 * 0. Reordering or inserting a member therefore changes which int each name stands for.
 */
namespace Features_ImportExport_Excel
{
    /// <summary>
    /// Volume options in the order of the Tools sheet's column 2; the XML holds their int value.
    /// </summary>
    public enum VolumeOption
    {
        /// <summary>
        /// Design is 0 and Custom is 8, so a stored value outside 0 to 8 has no name here.
        /// </summary>
        Design,
        Existing,
        None,
        Subgrade,
        Substrata,
        Cut,
        Fill,
        Unsuitable,
        Custom
    }

    /// <summary>
    /// Terrain-model attribute types 0 to 14 of a survey definition; the workbook shows each name
    /// with its underscores as spaces.
    /// </summary>
    public enum TMAttributeTypeOption
    {
        /// <summary>
        /// Spot is 0 and Flow_Line is 14, so Drape_Void, for example, is 6 and shows as Drape Void.
        /// </summary>
        Spot,
        Breakline,
        Soft_Breakline,
        Contour,
        Boundary,
        Void,
        Drape_Void,
        Break_Void,
        Island,
        Hole,
        Drape_Boundary,
        Graphic_Break,
        Spot_Group,
        Ridge_Line,
        Flow_Line
    }

    /// <summary>
    /// Each of the fourteen members has an entry in Helper.Tags. The tag strings there do not
    /// follow these names: TagType_FlowLines_Highest, for example, maps to TagAcceptableRisk, so
    /// read the table rather than the name. A member added here without a table entry makes
    /// CreateTaggedFeatureSymbologyRef throw KeyNotFoundException.
    /// </summary>
    public enum TagType
    {
        TagType_Symbology,
        TagType_HorizontalAlignment,
        TagType_VerticalAlignment,
        TagType_ComputedTerrainSurface,
        TagType_Symbologies_TraceEdgeLines,
        TagType_Symbologies_SideSlopeStrings,
        TagType_Symbologies_TraceEdgePoints,
        TagType_SynthesizedHorizontalProfile,
        TagType_FlowLines_Highest,
        TagType_FlowLines_Lowest,
        TagType_FlowLines_Problem,
        TagType_SightVisibility_SightHorizontalAlignments,
        TagType_SightVisibility_SightVerticalProfiles,
        TagType_SightVisibility_SightObstacles
    }

    public enum FeatureType
    {
        FeatureType_PointSymbology,
        FeatureType_CorridorModel
    }

    public enum GeometryAspectType
    {
        PointSymbology,
        LinearSymbology,
        NewPointSymbology,
        SolidSymbology,
        FD_SuperelevationRunoff,
        FD_CorridorModelGeometry,
        FD_LinearTemplateModelGeometry
    }

    /// <summary>
    /// All 22 members, 0 to 21, have entries in Helper.ElementTemplateRelationships, and FDType and
    /// AnnotationTagType likewise each have one entry per member in their own tables.
    /// </summary>
    public enum ETType
    {
        VE_Point,
        VE_LineInPointSymbologyNode,
        VE_TextInPointSymbologyNode,
        VE_ConceptualSymbolsInPointSymbologyNode,
        VE_Segment,
        VE_Leader,
        VE_CrossSectionStations,
        VE_Ellipse,
        VE_NewPointLine,
        VE_NewPointText,
        VE_SolidCornerPoints,
        VE_SolidMiddlePoints,
        FE_SuperelevationTransitionMedian,
        FE_SuperelevationTransitionPavement,
        FE_CorridorModelBoundaries,
        FE_CorridorModelParameterLines,
        FE_CorridorModelReferenceLines,
        FE_CorridorModelReferenceCurves,
        FE_CorridorModelOutput,
        FE_CorridorModelTopMesh,
        FE_CorridorModelBottomMesh,
        FE_CorridorModelRegions
    }

    public enum FDType
    {
        FD_FDTMesh_TopSurface,
        FD_FDTMesh_BottomSurface,
        FD_FDTMesh_MajorContours,
        FD_FDTMesh_MinorContours
    }

    public enum AnnotationTagType
    {
        AnnotationTagType_Point,
        AnnotationTagType_Line,
        AnnotationTagType_ProfileCrossSectionLeft,
        AnnotationTagType_ProfileCrossSectionRight,
        AnnotationTagType_ProfileView,
        AnnotationTagType_Contour
    }
}
