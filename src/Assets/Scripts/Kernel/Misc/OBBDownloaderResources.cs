/*
 * Only holds serialized references to text assets and dependency objects.
 */
using UnityEngine;

public class OBBDownloaderResources : MonoBehaviour {

	[SerializeField]
	private TextAsset[] resources;

	[SerializeField]
	private GameObject versionFileDependency;

	[SerializeField]
	private Object[] dependencies;

}
