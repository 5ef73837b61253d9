// Stand-in for the civil-design suite's content-management types, which no machine here has:
// only the types and members that the converter uses, read and written by XmlSerializer.
using System.Xml.Serialization;

namespace Bentley.OpenRoads.ContentManagementShuttle
{
    public class ContentManagement
    {
        [XmlAttribute] public string version;

        [XmlElement("FeatureDefinitions", typeof(FeatureDefinitions))]
        [XmlElement("FeatureSymbologies", typeof(FeatureSymbologies))]
        public object Item;
    }

    public class FeatureDefinitions
    {
        [XmlElement] public FeatureDefinition[] FeatureDefinition;
    }

    public class FeatureDefinition
    {
        [XmlAttribute] public string name;
        [XmlAttribute] public string featurePath;
        [XmlAttribute] public string description;
        [XmlAttribute] public string nameSeed;
        [XmlAttribute] public string itemType;
        public ApplicationFeatureDefinitions ApplicationFeatureDefinitions;
    }

    public class FeatureSymbologies
    {
        [XmlElement] public FeatureSymbology[] FeatureSymbology;
    }

    public class FeatureSymbology
    {
        [XmlAttribute] public string name;
        [XmlAttribute] public string featurePath;

        [XmlElement("PointFeatureSymbology", typeof(PointFeatureSymbology))]
        [XmlElement("LinearFeatureSymbology", typeof(LinearFeatureSymbology))]
        [XmlElement("ProfileFeatureSymbology", typeof(ProfileFeatureSymbology))]
        [XmlElement("SurfaceFeatureSymbology", typeof(SurfaceFeatureSymbology))]
        [XmlElement("SolidFeatureSymbology", typeof(SolidFeatureSymbology))]
        public object Item;
    }

    public class FeatureRef
    {
        [XmlAttribute] public string featurePath;
        [XmlAttribute] public string relationship;
    }

    public class TaggedFeatureRef : FeatureRef
    {
        [XmlAttribute] public string tag;
    }

    public class AnnotationGroupReferenceRef
    {
        [XmlAttribute] public string tag;
        public FeatureRef AnnotationGroupRef;
    }
}
