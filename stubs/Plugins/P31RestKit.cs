// Stand-in for the REST-helper namespace of a native plug-in kit: one script imports the namespace and uses none of its types.
namespace P31RestKit {
	public static class Placeholder {
	}
}
