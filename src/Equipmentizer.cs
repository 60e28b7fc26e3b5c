/*
 * Rebinds this object's skinned mesh to the target's skeleton at start by matching bone names, so
 * the mesh deforms with the target's bones.
 */
using UnityEngine;
using System.Collections.Generic;

public class Equipmentizer : MonoBehaviour
{
  public GameObject target;

  void Start()
  {
    SkinnedMeshRenderer myRen = target.GetComponent<SkinnedMeshRenderer>();
    Dictionary<string, Transform> boneMap = new Dictionary<string, Transform>();
    foreach (Transform bone in myRen.bones)
    {
      boneMap[bone.gameObject.name] = bone;
    }
    SkinnedMeshRenderer referer = gameObject.GetComponent<SkinnedMeshRenderer>();
    Transform[] newBones = new Transform[referer.bones.Length];
    for (int i = 0; i < referer.bones.Length; ++i)
    {
      GameObject bone = referer.bones[i].gameObject;
      // A bone with no same-named match stays null; for example, bones Hips, Spine and Cape
      // against a target with only Hips and Spine give [Hips, Spine, null].
      if (!boneMap.TryGetValue(bone.name, out newBones[i]))
      {
        Debug.Log("Unable to map bone \"" + bone.name + "\" to target skeleton.");
      }
    }
    referer.bones = newBones;
  }
}
