/*
 * In Awake, gathers the children of four named child transforms into public arrays: girl hairs,
 * hats, wing holders and boy hairs. Each named child must exist under this transform, or the Find
 * result is null.
 */
using UnityEngine;

public class CosmeticsNPC : MonoBehaviour {

	[Header("--Girl --")]
	public GameObject[] HairsNPC;
	public GameObject[] HatsNPC;
	public GameObject[] SpineObjects;
	[Header("--Boys --")]
	public GameObject[] HairsNPCBoys;
	void Awake()
	{
		// The arrays sized here are replaced on the next lines by the arrays FillArray returns.
		HairsNPC=new GameObject[GetArraySize("HairsCollection")];
		HatsNPC=new GameObject[GetArraySize("HatsCollection")];
		SpineObjects= new GameObject[GetArraySize("WingsMochilas")];
		HairsNPCBoys= new GameObject[GetArraySize("HairsCollectionBoy")];

		HairsNPC = FillArray ("HairsCollection");
		HatsNPC	= FillArray("HatsCollection");
		SpineObjects =FillArray("WingsMochilas");
		HairsNPCBoys = FillArray("HairsCollectionBoy");
	}
	/// <summary>
	/// Returns the named transform's children in order, one slot per child. An empty transform
	/// gives an empty array.
	/// </summary>
	public GameObject[]  FillArray(string CollectioName)
	{
		var array = new GameObject[transform.Find(CollectioName).childCount];
		for (int i = 0; i < transform.Find(CollectioName).childCount; i++)
		{
			array[i] = transform.Find(CollectioName).GetChild(i).gameObject;
		}
		return array;
	}
	public int GetArraySize(string CollectioName)
	{
		return  transform.Find(CollectioName).childCount;
	}
}
