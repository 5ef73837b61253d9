/*
 * Turns the enum values of Enums.cs into the fixed tag and relationship strings carried by
 * content-management references, and builds those reference objects. Four private static
 * dictionaries are filled once when the class is first used, and the code shown only reads them.
 * Each factory method looks up its string by enum key and returns a new reference. No lookup has a
 * fallback, so an enum value missing from its table throws KeyNotFoundException instead of
 * producing a reference with an empty string. CleanFeaturePath is a string extension method and
 * can be called on paths before they are passed to the factories.
 */
using System.Collections.Generic;
using Bentley.OpenRoads.ContentManagementShuttle;

namespace Features_ImportExport_Excel
{
    /// <summary>
    /// Builds the references that ReadContentFromExcel reads from a workbook. Each tag and
    /// relationship holds the key that SaveContentToExcel tests with Contains to pick the column,
    /// so a reference read from a column is written back to the same column.
    /// </summary>
    internal static class Helper
    {
        /// <summary>
        /// Holds one entry per TagType member, 14 in all. The value becomes the tag attribute of a
        /// TaggedFeatureRef.
        /// </summary>
        private static readonly Dictionary<TagType, string> Tags = new Dictionary<TagType, string>
        {
            { TagType.TagType_Symbology, "TagPoint" },
            { TagType.TagType_HorizontalAlignment, "TagLinear" },
            { TagType.TagType_VerticalAlignment, "TagProfile" },
            { TagType.TagType_ComputedTerrainSurface, "TagSurface" },
            { TagType.TagType_Symbologies_TraceEdgeLines, "TagTrace" },
            { TagType.TagType_Symbologies_SideSlopeStrings, "TagPond" },
            { TagType.TagType_Symbologies_TraceEdgePoints, "TagLowPoint" },
            { TagType.TagType_SynthesizedHorizontalProfile, "TagLowRisk" },
            { TagType.TagType_FlowLines_Highest, "TagAcceptableRisk" },
            { TagType.TagType_FlowLines_Lowest, "TagHighRisk" },
            { TagType.TagType_FlowLines_Problem, "TagUnacceptableRisk" },
            { TagType.TagType_SightVisibility_SightHorizontalAlignments, "TagDesiredLinear" },
            { TagType.TagType_SightVisibility_SightVerticalProfiles, "TagRelaxedLinear" },
            { TagType.TagType_SightVisibility_SightObstacles, "TagUnacceptableLinear" }
        };

        /// <summary>
        /// Holds 22 entries, one for each ETType value 0 to 21. An int cast to ETType outside that
        /// range, such as 22, is not a key and makes the lookup throw.
        /// </summary>
        private static readonly Dictionary<ETType, string> ElementTemplateRelationships = new Dictionary<ETType, string>
        {
            { ETType.VE_Point, "DefaultElementTemplate" },
            { ETType.VE_LineInPointSymbologyNode, "PlanElementTemplate" },
            { ETType.VE_TextInPointSymbologyNode, "ProfileElementTemplate" },
            { ETType.VE_ConceptualSymbolsInPointSymbologyNode, "ThreeDElementTemplate" },
            { ETType.VE_Segment, "PlanArcElementTemplate" },
            { ETType.VE_Leader, "PlanSpiralElementTemplate" },
            { ETType.VE_CrossSectionStations, "CrossSectionElementTemplate" },
            { ETType.VE_Ellipse, "ProfileIntersectionElementTemplate" },
            { ETType.VE_NewPointLine, "ProfileCurveElementTemplate" },
            { ETType.VE_NewPointText, "ProfileProjectionElementTemplate" },
            { ETType.VE_SolidCornerPoints, "TopElementTemplateHolder" },
            { ETType.VE_SolidMiddlePoints, "BottomElementTemplateHolder" },
            { ETType.FE_SuperelevationTransitionMedian, "LeftSideElementTemplate" },
            { ETType.FE_SuperelevationTransitionPavement, "RightSideElementTemplate" },
            { ETType.FE_CorridorModelBoundaries, "CorridorElement" },
            { ETType.FE_CorridorModelParameterLines, "TemplateDropElement" },
            { ETType.FE_CorridorModelReferenceLines, "SingleStationDropElement" },
            { ETType.FE_CorridorModelReferenceCurves, "TransitionElement" },
            { ETType.FE_CorridorModelOutput, "PointControlElement" },
            { ETType.FE_CorridorModelTopMesh, "KeyStationElement" },
            { ETType.FE_CorridorModelBottomMesh, "EndConditionExceptionElement" },
            { ETType.FE_CorridorModelRegions, "SecondaryAlignmentElement" }
        };

        /// <summary>
        /// Holds four entries, one per FDType member. The value becomes the relationship attribute
        /// of a feature definition reference.
        /// </summary>
        private static readonly Dictionary<FDType, string> FeatureDefinitionRelationships = new Dictionary<FDType, string>
        {
            { FDType.FD_FDTMesh_TopSurface, "TopMesh" },
            { FDType.FD_FDTMesh_BottomSurface, "BottomMesh" },
            { FDType.FD_FDTMesh_MajorContours, "MajorContours" },
            { FDType.FD_FDTMesh_MinorContours, "MinorContours" }
        };

        /// <summary>
        /// Holds six entries, one per AnnotationTagType member. The value becomes the tag of an
        /// AnnotationGroupReferenceRef.
        /// </summary>
        private static readonly Dictionary<AnnotationTagType, string> AnnotationTags = new Dictionary<AnnotationTagType, string>
        {
            { AnnotationTagType.AnnotationTagType_Point, "PointGeometryAspect_Annotation_Point" },
            { AnnotationTagType.AnnotationTagType_Line, "PointGeometryAspect_Annotation_Profile_Point" },
            { AnnotationTagType.AnnotationTagType_ProfileCrossSectionLeft, "LinearGeometryAspect_Annotation_Alignment" },
            { AnnotationTagType.AnnotationTagType_ProfileCrossSectionRight, "LinearGeometryAspect_Annotation_LinearEntity3d" },
            { AnnotationTagType.AnnotationTagType_ProfileView, "ProfileGeometryAspect_Annotation_Profile" },
            { AnnotationTagType.AnnotationTagType_Contour, "SurfaceGeometryAspect_Annotation_Profile" }
        };

        /// <summary>
        /// Gives a reference path as the workbook shows it: trimmed, with one trailing backslash cut
        /// off, as ReadBaseDefinition does.
        /// </summary>
        public static string CleanFeaturePath(this string featurePath)
        {
            // A null path throws NullReferenceException here, because an extension method can be
            // called on null but Trim cannot. An empty or all-blank path gives an empty string.
            string ret = featurePath.Trim();
            // Only one backslash is removed. For example, "  Features\Road\ " trims to
            // "Features\Road\" and returns "Features\Road", while a path ending in two backslashes
            // keeps one. Trimming comes first so that trailing blanks do not hide the backslash.
            if (ret.EndsWith("\\")) { ret = ret.Substring(0, ret.Length - 1); }
            return ret;
        }

        public static TaggedFeatureRef CreateTaggedFeatureSymbologyRef(string featurePath, TagType tagType)
        {
            // The path is stored exactly as passed, because CleanFeaturePath is not applied here.
            // An unknown tagType throws KeyNotFoundException before any object is built.
            return new TaggedFeatureRef { featurePath = featurePath, tag = Tags[tagType] };
        }

        public static FeatureRef CreateElementTemplateRef(string featurePath, FeatureType featureType, GeometryAspectType geometryAspectType, ETType etType)
        {
            // The relationship comes from ElementTemplateRelationships by etType. For example,
            // ETType.VE_Segment gives PlanArcElementTemplate.
            return new FeatureRef { featurePath = featurePath, relationship = ElementTemplateRelationships[etType] };
        }

        public static FeatureRef CreateFeatureDefinitionRef(string name, GeometryAspectType geometryAspectType, FDType fdType)
        {
            // The name argument goes into featurePath. The relationship is looked up by fdType, so
            // FD_FDTMesh_MajorContours, for example, gives MajorContours.
            return new FeatureRef { featurePath = name, relationship = FeatureDefinitionRelationships[fdType] };
        }

        public static FeatureRef CreateFeatureSymbologyRef(string featurePath, string relationship)
        {
            // The relationship string is taken as given, with no table or check. A null
            // relationship leaves the attribute out when XmlSerializer writes the reference.
            return new FeatureRef { featurePath = featurePath, relationship = relationship };
        }

        public static AnnotationGroupReferenceRef CreateAnnotationGroupReferenceRef(AnnotationTagType annotationTagType)
        {
            // Only the tag is set and AnnotationGroupRef is left null. CreateAnnotationGroupRef
            // builds a FeatureRef, which is the type that field holds.
            return new AnnotationGroupReferenceRef { tag = AnnotationTags[annotationTagType] };
        }

        public static FeatureRef CreateAnnotationGroupRef(string name)
        {
            // The relationship stays null, so XmlSerializer writes only the featurePath attribute
            // for this reference.
            return new FeatureRef { featurePath = name };
        }
    }
}
