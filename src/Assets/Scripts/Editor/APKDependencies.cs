/*
 * Only holds inspector references to a version file and dependency objects.
 */
using UnityEngine;

public class APKDependencies : MonoBehaviour {

	public Object versionFile;

	public Object[] dependencies;

}
