/*
 * At Start, binds this object's SkinnedMeshRenderer to the bones of SourceObject's renderer by
 * matching names, so this mesh follows the source's skeleton. It returns without change if the
 * source or either renderer is missing.
 */
using System.Linq;
using UnityEngine;

public class CombineAnimation : MonoBehaviour
{
	
	public GameObject SourceObject;
	
	// Use this for initialization
	void Start ()
	{
		Copy ();	
	}

	void Copy()
	{
		if (SourceObject == null) {
			return;		
		}
		var sourceRenderer = SourceObject.GetComponent<SkinnedMeshRenderer> ();
		var targetRenderer = GetComponent <SkinnedMeshRenderer> ();

		if (sourceRenderer == null) {
			return;			
		}
		if (targetRenderer == null) {
			return;
		}
		// A bone with no same-named source bone keeps its own transform. If names repeat in the
		// source, FirstOrDefault takes the first one.
		targetRenderer.bones =targetRenderer.bones.Select(t=> sourceRenderer.bones.FirstOrDefault(b=> b.name == t.name) ?? t).ToArray();
	}
}
