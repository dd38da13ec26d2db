/// <summary>
/// A hole of a course, as the map downloads name it.
/// </summary>
public interface ICourseHoleInfo
{
	int CourseIndex { get; }
	int HoleNum { get; }
}
