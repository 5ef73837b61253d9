// Stand-in for the civil-design suite's content-management types, which no machine here has:
// the five feature symbology kinds.
using System.Xml.Serialization;

namespace Bentley.OpenRoads.ContentManagementShuttle
{
    public abstract class ApplicationFeatureSymbology
    {
        [XmlElement] public FeatureRef[] ElementTemplateRef;
    }

    public abstract class AnnotatedFeatureSymbology : ApplicationFeatureSymbology
    {
        [XmlElement] public AnnotationGroupReferenceRef[] AnnotationGroupReferenceRef;
    }

    public class PointFeatureSymbology : AnnotatedFeatureSymbology { }

    public class LinearFeatureSymbology : AnnotatedFeatureSymbology { }

    public class ProfileFeatureSymbology : AnnotatedFeatureSymbology { }

    public class SurfaceFeatureSymbology : AnnotatedFeatureSymbology { }

    public class SolidFeatureSymbology : ApplicationFeatureSymbology { }
}
