/*
 * Loads clothing for an on-screen body model from asset bundles, driven by text commands, and
 * reports progress to a host through AndroidCall. At startup it loads every material bundle in a
 * platform-specific folder into materialAssetDict and aoAssetDict, tells the host
 * "unityCompleted", and shows the male body. LoadManyAssets turns an '&'-separated list of records
 * into one download per asset type: model bundles are instantiated hidden under the suit, shirt or
 * trousers node, and texture bundles are applied to the material mapped from the type. Once every
 * type has settled, replaced models are destroyed, new ones are shown and the host gets
 * "clothCompleted". LoadAssetModel instead loads a whole suit bundle and attaches it to the active
 * body, answering "suitCompleted".
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using LitJson;
using UnityEngine;

public class AssetManager : MonoBehaviour
{
	/// <summary>
	/// The numeric order carries meaning: values 0–11 are placed under suitNode, 12–18 under
	/// shirtNode, 19–26 under trouseNode, and anything above 26 (AssetTypeOther included) is
	/// treated as a texture.
	/// </summary>
	public enum AssetType
	{
		AssetTypeSuit = 0,
		AssetTypeSuit_sj = 1,
		AssetTypeSuit_xkd = 2,
		AssetTypeSuit_mjxb = 3,
		AssetTypeSuit_xikd = 4,
		AssetTypeSuit_xk = 5,
		AssetTypeSuit_nks = 6,
		AssetTypeSuit_sz = 7,
		AssetTypeSuit_hp = 8,
		AssetTypeSuit_lz = 9,
		AssetTypeSuit_nl = 10,
		AssetTypeSuit_zszmj = 11,
		AssetTypeNeckTie_ys = 12,
		AssetTypeShirt = 13,
		AssetTypeShirt_lz = 14,
		AssetTypeShirt_sz = 15,
		AssetTypeShirt_hp = 16,
		AssetTypeShirt_mj = 17,
		AssetTypeShirt_ljnk = 18,
		AssetTypeTrouse = 19,
		AssetTypeTrouse_ckd = 20,
		AssetTypeTrouse_hkd = 21,
		AssetTypeTrouse_yt = 22,
		AssetTypeTrouse_kj = 23,
		AssetTypeTrouse_kz = 24,
		AssetTypeTrouse_kbd = 25,
		AssetTypeTrouse_kyp = 26,
		AssetTypeShirt_kzcz = 27,
		AssetTypeShirt_ky = 28,
		AssetTypeSuit_kyc = 29,
		AssetTypeSuit_nkcz = 30,
		AssetTypeSuit_ml = 31,
		AssetTypeSuit_sjml = 32,
		AssetTypeTrouse_ml = 33,
		AssetTypeTrouse_nk = 34,
		AssetTypeShirt_ml = 35, //衬衣贴图
		AssetTypeSuit_lbml = 36, //西服袖标贴图
		AssetTypeNeckTie_ml = 37, //领带的贴图

		AssetTypeTrouse_ky = 38, //裤子扣眼 贴图
		AssetTypeOther = 99,
	}

	/// <summary>
	/// One requested asset and its outcome. obj is filled for model bundles, img for texture
	/// bundles.
	/// </summary>
	public class AssetModel
	{
		public GameObject obj;
		public Texture img;
		public AssetType type;
		public string version;
		public string hasCache;
		public string url;
		public bool success;
		public bool isTexture;
		public string metalName = string.Empty;

		public AssetModel()
		{
		}

		/// <summary>
		/// Parses "url*version*type*hasCache". Empty fields default to an empty url, version "1",
		/// type "99" (AssetTypeOther) and hasCache "1". For example "a.unity3d*3*13*0" gives type
		/// AssetTypeShirt, version 3 and no caching. A record with fewer than four fields throws
		/// IndexOutOfRangeException.
		/// </summary>
		public void SetValues(string asset)
		{
			string[] array = asset.Split('*');
			url = ((array[0].Length > 0) ? array[0] : string.Empty);
			version = ((array[1].Length > 0) ? array[1] : "1");
			// Enum.Parse accepts either a member name or its number, so "13" and "AssetTypeShirt"
			// give the same type.
			type = (AssetType)System.Enum.Parse(typeof(AssetType), (array[2].Length > 0) ? array[2] : "99");
			hasCache = ((array[3].Length > 0) ? array[3] : "1");
			if (type > AssetType.AssetTypeTrouse_kyp)
			{
				isTexture = true;
			}
		}

		public void Display()
		{
			Debug.Log(string.Concat("isTexture", isTexture, "\nurl:", url, "\nversion:", version, "\ntype:", type, "\nhasCache:", hasCache, "\nsuccess:", success, "\nmaterial:", metalName));
		}
	}

	public GameObject suitNode;
	public GameObject shirtNode;
	public GameObject trouseNode;
	/// <summary>
	/// Keyed by the type's name, one model per type for the current request. It stays non-empty
	/// while a request runs, which holds back the next LoadAssetSource.
	/// </summary>
	private Dictionary<string, AssetModel> loadAssetDict = new Dictionary<string, AssetModel>();
	/// <summary>
	/// Models replaced during the current request, destroyed together in LoadedComplemented.
	/// </summary>
	private List<GameObject> destoryObjs = new List<GameObject>();
	/// <summary>
	/// Type name to url for types whose bundle has not settled yet.
	/// </summary>
	private Dictionary<string, string> countDict = new Dictionary<string, string>();
	/// <summary>
	/// The live model for each type name, kept across requests so a new model for the same type can
	/// replace it.
	/// </summary>
	private Dictionary<string, GameObject> objectDict = new Dictionary<string, GameObject>();
	/// <summary>
	/// Materials keyed by their bundle's file name without extension, filled once in Start.
	/// </summary>
	private Dictionary<string, Material> materialAssetDict = new Dictionary<string, Material>();
	/// <summary>
	/// Textures from bundles that held no material, keyed by bundle file name; ChangeTextureAo
	/// builds keys to look them up.
	/// </summary>
	private Dictionary<string, Texture> aoAssetDict = new Dictionary<string, Texture>();

	public GameObject body;//男模型
	public GameObject nvbody;//女模型
	private GameObject Model;

	private GameObject lingDaiObj;
	private GameObject suit;

	/// <summary>
	/// Materials are loaded before the host is told Unity is ready, because later requests apply
	/// textures to them.
	/// </summary>
	private void Start()
	{
		Model = GameObject.Find("Model");
		LoadMaterialAssets();
		AndroidCall.Instance.CallAndroid("unityCompleted");

		Debug.Log("只保留男的");
		changedSex("1");
	}

	private void hehe()
	{
	}

	private void Update()
	{
	}

	//这个函数是接受传进来的性别，其中0代表女性，1代表男性。
	private void changedSex(string index)
	{
		// Any value other than "1", null included, shows the female body.
		Debug.Log("正在修改男女" + index);
		if ("1".Equals(index))
		{
			Debug.Log("正在修改男*****************");
			body.SetActive(true);
			nvbody.SetActive(false);
		}
		else
		{
			Debug.Log("正在修改%%%%%%%%%%");
			body.SetActive(false);
			nvbody.SetActive(true);
		}
	}

	public void LoadManyAssets(string names)
	{
		// Each '&'-separated part is one record for AssetModel.SetValues.
		string[] assets = names.Split('&');
		StartCoroutine(LoadAssetSource(assets));
	}

	/// <summary>
	/// Waits until an earlier request has finished, since both share loadAssetDict and countDict.
	/// Then rebuilds loadAssetDict and countDict from the request, and downloads one bundle per
	/// distinct type. countDict holds the types still pending, and every path in the loop removes
	/// its entry (success or failure), which is what ends the while loop.
	/// </summary>
	public IEnumerator LoadAssetSource(string[] assets)
	{
		while (loadAssetDict.Count != 0)
		{
			yield return null;
		}
		List<string> keys = new List<string>();
		Debug.Log("现在加载的数量");
		for (int j = 0; j < assets.Length; j++)
		{
			AssetModel assetModel = new AssetModel();
			assetModel.SetValues(assets[j]);
			assetModel.metalName = GetMaterialNameWithAssetType(assetModel.type);

			// A later record with the same type overwrites the earlier one, so only the last
			// record per type is downloaded.
			if (loadAssetDict.ContainsKey(assetModel.type.ToString()))
			{
				loadAssetDict[assetModel.type.ToString()] = assetModel;
			}
			else
			{
				loadAssetDict.Add(assetModel.type.ToString(), assetModel);
			}

			if (countDict.ContainsKey(assetModel.type.ToString()))
			{
				countDict[assetModel.type.ToString()] = assetModel.url;
			}
			else
			{
				countDict.Add(assetModel.type.ToString(), assetModel.url);
			}
			// keys keeps the first-seen order of distinct types, and count indexes into it.
			if (!keys.Contains(assetModel.type.ToString()))
			{
				keys.Add(assetModel.type.ToString());
			}
		}
		int count = 0;
		while (countDict.Count > 0)
		{
			Debug.Log("现在加载的数量" + count);
			Debug.Log("现在数据:" + countDict.Count);
			Debug.Log("总数量：" + keys.Count);
			// Every branch below removes this type from countDict and increments count, so the
			// loop runs once per distinct type.
			AssetModel assetModel2 = loadAssetDict[keys[count]];
			Debug.Log("url == " + assetModel2.url);

			// A url without "unity3d" counts as a failure and is never downloaded.
			if (!assetModel2.url.Contains("unity3d"))
			{
				Debug.Log("url不正确~~！！！！");
				DealObjectWithLoadFailed(assetModel2);
				count++;
				continue;
			}

			WWW www;
			// With caching the version must parse as an int, otherwise int.Parse throws
			// FormatException.
			if (string.Equals(assetModel2.hasCache, "1"))
			{
				www = WWW.LoadFromCacheOrDownload(assetModel2.url, int.Parse(assetModel2.version));
			}
			else
			{
				www = new WWW(assetModel2.url);
			}
			yield return www;

			if (!string.IsNullOrEmpty(www.error) || www.assetBundle == null)
			{
				Debug.Log(www.error);
				DealObjectWithLoadFailed(assetModel2);
				count++;
			}
			else
			{
				string[] allAssetNames = www.assetBundle.GetAllAssetNames();
				string objName = string.Empty;
				string imgName = string.Empty;
				// When several asset names match, the last match wins for the model and for the
				// image.
				foreach (string assetPath in allAssetNames)
				{
					if (assetPath.Contains(".obj") || assetPath.Contains(".fbx"))
					{
						objName = assetPath;
					}
					if (assetPath.Contains(".jpg") || assetPath.Contains(".png") || assetPath.Contains(".dds") || assetPath.Contains(".bmp"))
					{
						imgName = assetPath;
					}
					Debug.Log("name:.." + assetPath + "...");
				}
				// A model takes precedence over an image, and an image is only used when the type
				// is a texture type.
				if (objName.Length > 0)
				{
					AssetBundleRequest request = www.assetBundle.LoadAssetAsync(objName);
					yield return request;

					if (request != null && request.isDone)
					{
						GameObject prefab = request.asset as GameObject;
						GameObject tmpGame = Instantiate(prefab) as GameObject;
						if (assetModel2.type <= AssetType.AssetTypeSuit_zszmj)
						{
							tmpGame.transform.parent = suitNode.transform;
						}
						else if (assetModel2.type > AssetType.AssetTypeSuit_zszmj && assetModel2.type <= AssetType.AssetTypeShirt_ljnk)
						{
							tmpGame.transform.parent = shirtNode.transform;
						}
						else if (assetModel2.type > AssetType.AssetTypeShirt_ljnk && assetModel2.type <= AssetType.AssetTypeTrouse_kyp)
						{
							tmpGame.transform.parent = trouseNode.transform;
						}
						// Zeroing the local transform puts the piece at its parent node's origin.
						tmpGame.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
						tmpGame.transform.localPosition = new Vector3(0, 0, 0);
						if (assetModel2.type == AssetType.AssetTypeNeckTie_ys)
						{
							lingDaiObj = tmpGame;
						}
						assetModel2.obj = tmpGame;
						// New models stay hidden until LoadedComplemented shows them, after the
						// models they replace have been destroyed.
						tmpGame.SetActive(false);
						DealObjectWithLoadSuccess(assetModel2);
					}
					else
					{
						Debug.Log("bribevan 模型加载失败");

						DealObjectWithLoadFailed(assetModel2);
					}
				}
				else if (imgName.Length > 0 && assetModel2.isTexture)
				{
					AssetBundleRequest request = www.assetBundle.LoadAssetAsync(imgName);
					yield return request;

					if (request != null && request.isDone)
					{
						Texture texture = request.asset as Texture;
						assetModel2.img = texture;
						DealObjectWithLoadSuccess(assetModel2);
					}
					else
					{
						Debug.Log("bribevan 贴图加载失败");
						DealObjectWithLoadFailed(assetModel2);
					}
				}
				else
				{
					DealObjectWithLoadFailed(assetModel2);
					Debug.Log("\n这个包不是模型文件也不是贴图文件~\n");
				}
				count++;
				// Unload(false) releases the bundle but keeps the objects already loaded from it,
				// so the instance and texture survive.
				www.assetBundle.Unload(false);
				Debug.Log("\n还有" + countDict.Count + "个包未加载");
				yield return null;
			}
		}
		Debug.Log("\n此时加载完毕~~~\n");
		LoadedComplemented();
	}

	/// <summary>
	/// data is "mode&amp;suffix". Unless mode is "-1", each of the three variant materials that
	/// exists gets an AO key built from its name, a mode tag and the suffix; then each of six fixed
	/// materials gets "name&amp;suffix". For example "2&amp;abc" looks up "xf_ao_d3&amp;abc" for
	/// xf_ao and "cy_ao&amp;abc" for cy_ao. Data without an '&amp;' throws IndexOutOfRangeException
	/// at parts[1].
	/// </summary>
	private void ChangeTextureAo(string data)
	{
		string[] parts = data.Split('&');
		Material material = null;
		if (!"-1".Equals(parts[0]))
		{
			string[] variantNames = new string[3] { "cy_ml_jia", "xf_ao", "xf_ml" };
			string ao_name = null;
			for (int i = 0; i < variantNames.Length; i++)
			{
				if (!materialAssetDict.TryGetValue(variantNames[i], out material))
				{
					continue;
				}
				Debug.Log("ao+++++材质找到了！");
				switch (parts[0])
				{
					case "1":
						ao_name = variantNames[i] + "_d1&" + parts[1];
						break;
					case "2":
						ao_name = variantNames[i] + "_d3&" + parts[1];
						break;
					case "3":
						ao_name = variantNames[i] + "_s&" + parts[1];
						break;
					default:
						ao_name = variantNames[i] + "_d1&" + parts[1];
						break;
				}
				LoadAo(material, ao_name);
			}
		}
		string[] materialNames = new string[6] { "cy_ao", "cy_ml", "kz_ml", "kz_ao", "xf_ld", "xf_sj" };
		for (int j = 0; j < materialNames.Length; j++)
		{
			if (materialAssetDict.TryGetValue(materialNames[j], out material))
			{
				string ao_name = materialNames[j] + "&" + parts[1];
				LoadAo(material, ao_name);
			}
		}
	}

	/// <summary>
	/// The material slot is chosen by a marker in the texture's own name: "&amp;LS" sets _MainTex,
	/// "&amp;ST" _OcclusionMap and "&amp;JD" _AOTex. A texture with none of these markers changes
	/// nothing.
	/// </summary>
	private void LoadAo(Material mate, string ao_name)
	{
		Texture texture = null;
		if (aoAssetDict.TryGetValue(ao_name, out texture))
		{
			Debug.Log("ao&&&&&&&&&&&&&&&&&&&" + texture);
			if (texture.name.Contains("&LS"))
			{
				mate.SetTexture("_MainTex", texture);
			}
			else if (texture.name.Contains("&ST"))
			{
				mate.SetTexture("_OcclusionMap", texture);
			}
			else if (texture.name.Contains("&JD"))
			{
				mate.SetTexture("_AOTex", texture);
			}
		}
		else
		{
			Debug.Log("ao+++++没找到！");
		}
	}

	private void DealObjectWithLoadFailed(AssetModel model)
	{
		model.success = false;
		// Removing the type from countDict is what lets LoadAssetSource's loop finish.
		countDict.Remove(model.type.ToString());
		Debug.Log("资源加载失败~~~url = " + model.url);
	}

	/// <summary>
	/// Texture types go onto their mapped material; if that material is missing the method returns
	/// early, yet the model stays marked successful. Model types replace the live model of the same
	/// type and queue the old one for destruction.
	/// </summary>
	private void DealObjectWithLoadSuccess(AssetModel model)
	{
		model.success = true;
		countDict.Remove(model.type.ToString());
		model.Display();
		if (model.isTexture)
		{
			if (!materialAssetDict.TryGetValue(model.metalName, out var material))
			{
				return;
			}
			Debug.Log("url ==" + model.url + "贴图名字：：" + model.img.name + "材质名字===" + model.metalName);
			// Shirt textures are also copied onto "cy_ml_jia" so both shirt materials match.
			if (model.metalName.Contains("cy_ml"))
			{
				Material secondShirtMaterial = null;
				if (materialAssetDict.TryGetValue("cy_ml_jia", out secondShirtMaterial))
				{
					secondShirtMaterial.mainTexture = model.img;
					secondShirtMaterial.SetTexture("_Albedo", model.img);
				}
			}
			material.mainTexture = model.img;
			material.SetTexture("_Albedo", model.img);

			Debug.Log("bribevan++++" + material.GetTexture("_BumpMap"));
		}
		else if (objectDict.ContainsKey(model.type.ToString()))
		{
			destoryObjs.Add(objectDict[model.type.ToString()]);
			objectDict[model.type.ToString()] = model.obj;
		}
		else
		{
			objectDict.Add(model.type.ToString(), model.obj);
		}
	}

	/// <summary>
	/// Clearing loadAssetDict at the end releases any LoadAssetSource waiting for this request to
	/// finish.
	/// </summary>
	private void LoadedComplemented()
	{
		using (List<GameObject>.Enumerator enumerator = destoryObjs.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				Destroy(enumerator.Current);
			}
		}
		using (Dictionary<string, AssetModel>.ValueCollection.Enumerator enumerator2 = loadAssetDict.Values.GetEnumerator())
		{
			while (enumerator2.MoveNext())
			{
				AssetModel current2 = enumerator2.Current;
				if (current2.success && !current2.isTexture)
				{
					Debug.Log(current2.url + current2.obj.name);
					if (current2.obj != null)
					{
						current2.obj.SetActive(true);
					}
				}
			}
		}
		destoryObjs.Clear();
		loadAssetDict.Clear();
		AndroidCall.Instance.CallAndroid("clothCompleted");
	}

	/// <summary>
	/// type is the enum member name, such as "AssetTypeShirt", because objectDict is keyed by
	/// type.ToString().
	/// </summary>
	private void UnloadAssetWithType(string type)
	{
		GameObject obj = null;
		if (!objectDict.TryGetValue(type, out obj))
		{
			Debug.Log("这里应该不会取不到。。");
			return;
		}
		objectDict.Remove(type);
		Destroy(obj);
		Debug.Log("移除了类型：" + type);
	}

	/// <summary>
	/// Every file under the folder and its subfolders except ".meta" files is opened as a bundle,
	/// and its file name without extension becomes its key.
	/// </summary>
	private void LoadMaterialAssets()
	{
		string folder = null;

		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			folder = (Application.dataPath + "/Raw/Materials/");
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			folder = (Application.persistentDataPath + "/Materials/");
		}
		else
		{
			folder = (Application.dataPath + "/StreamingAssets/Materials/");
		}

		if (Directory.Exists(folder))
		{
			DirectoryInfo directoryInfo = new DirectoryInfo(folder);
			FileInfo[] files = directoryInfo.GetFiles("*", System.IO.SearchOption.AllDirectories);
			Debug.Log(files.Length);
			for (int i = 0; i < files.Length; i++)
			{
				if (files[i].Name.EndsWith(".meta"))
				{
					continue;
				}
				Debug.Log("Name:" + System.IO.Path.GetFileNameWithoutExtension(files[i].FullName));
				LoadSingleMaterial(files[i].FullName, System.IO.Path.GetFileNameWithoutExtension(files[i].FullName));
			}
		}
	}

	/// <summary>
	/// Sorts the bundle's asset names by substring. A bundle with a material is registered with its
	/// optional AO, normal, color and metallic textures; otherwise a shader bundle just loads its
	/// shader, and an AO-only bundle stores its texture in aoAssetDict. A repeated file name makes
	/// Dictionary.Add throw ArgumentException.
	/// </summary>
	private Material LoadSingleMaterial(string path, string fileName)
	{
		AssetBundle assetBundle = AssetBundle.LoadFromFile(path);
		string[] allAssetNames = assetBundle.GetAllAssetNames();
		string matName = string.Empty;
		string aoName = string.Empty;
		string shaderName = string.Empty;
		string normalName = string.Empty;
		string colorName = string.Empty;
		string metallicName = string.Empty;
		bool hasAo = false;
		foreach (string assetPath in allAssetNames)
		{
			if (assetPath.Contains(".mat"))
			{
				matName = assetPath;
			}
			if (assetPath.Contains("&ao"))
			{
				aoName = assetPath;
				hasAo = true;
			}
			if (assetPath.Contains("&nm"))
			{
				normalName = assetPath;
			}
			if (assetPath.Contains("&cl"))
			{
				colorName = assetPath;
			}
			if (assetPath.Contains("&me"))
			{
				metallicName = assetPath;
			}
			if (assetPath.Contains(".shader"))
			{
				shaderName = assetPath;
			}
			Debug.Log("包含的文件名字" + assetPath);
		}
		if (matName.Length > 0)
		{
			Material material = assetBundle.LoadAsset(matName) as Material;
			ShaderRecover(material);
			materialAssetDict.Add(fileName, material);
			if (hasAo && aoName.Length > 0)
			{
				Texture aoTexture = assetBundle.LoadAsset(aoName) as Texture;
				// Shaders whose name contains "Transparent" get the AO map in _AOTex, all others
				// in _OcclusionMap.
				if (material.shader.name.Contains("Transparent"))
				{
					Debug.Log("AOTEx进来了");
					material.SetTexture("_AOTex", aoTexture);
				}
				else
				{
					material.SetTexture("_OcclusionMap", aoTexture);
				}
				Debug.Log(matName + "赋值了AO贴图~！！！" + aoName + "shadername:" + material.shader.name);
			}
			if (normalName.Length > 0)
			{
				Texture normalTexture = assetBundle.LoadAsset(normalName) as Texture;
				material.SetTexture("_BumpMap", normalTexture);
				Debug.Log(matName + "赋值了normal贴图~！！！" + normalName);
			}
			if (colorName.Length > 0)
			{
				Texture colorTexture = assetBundle.LoadAsset(colorName) as Texture;
				material.SetTexture("_Albedo", colorTexture);
				Debug.Log(matName + "赋值了color贴图~！！！" + colorName);
			}
			if (metallicName.Length > 0)
			{
				Texture metallicTexture = assetBundle.LoadAsset(metallicName) as Texture;
				material.SetTexture("_MetallicGlossMap", metallicTexture);
				Debug.Log(matName + "赋值了金属贴图~！！！" + metallicName);
			}
			return material;
		}
		if (shaderName.Length > 0)
		{
			// The shader is loaded so it becomes available to this player; the method returns null
			// for such bundles.
			assetBundle.LoadAsset(shaderName);
			return null;
		}
		if (aoName.Length > 0)
		{
			Texture aoTexture = assetBundle.LoadAsset(aoName) as Texture;
			aoAssetDict.Add(fileName, aoTexture);
			return null;
		}
		Debug.Log("缺少材质~！！！");
		return null;
	}

	/// <summary>
	/// Maps an asset type to its key in materialAssetDict. Several types share one material, and a
	/// type with no case, such as AssetTypeOther, gets an empty string.
	/// </summary>
	private string GetMaterialNameWithAssetType(AssetType type)
	{
		switch (type)
		{
			case AssetType.AssetTypeSuit:
			case AssetType.AssetTypeSuit_xkd:
			case AssetType.AssetTypeSuit_mjxb:
			case AssetType.AssetTypeSuit_xikd:
			case AssetType.AssetTypeSuit_sz:
			case AssetType.AssetTypeSuit_hp:
			case AssetType.AssetTypeSuit_lz:
			case AssetType.AssetTypeSuit_zszmj:
			case AssetType.AssetTypeSuit_ml:
				return "xf_ml";
			case AssetType.AssetTypeSuit_nl:
			case AssetType.AssetTypeSuit_lbml:
				return "xf_lb";
			case AssetType.AssetTypeNeckTie_ys:
			case AssetType.AssetTypeNeckTie_ml:
				return "xf_ld";
			case AssetType.AssetTypeSuit_kyc:
				return "xf_ky";
			case AssetType.AssetTypeSuit_xk:
			case AssetType.AssetTypeSuit_nks:
			case AssetType.AssetTypeSuit_nkcz:
				return "xf_xk";
			case AssetType.AssetTypeSuit_sj:
			case AssetType.AssetTypeSuit_sjml:
				return "xf_sj";
			case AssetType.AssetTypeShirt:
			case AssetType.AssetTypeShirt_lz:
			case AssetType.AssetTypeShirt_sz:
			case AssetType.AssetTypeShirt_hp:
			case AssetType.AssetTypeShirt_mj:
			case AssetType.AssetTypeShirt_ml:
				return "cy_ml";
			case AssetType.AssetTypeShirt_ky:
				return "cy_ky";
			case AssetType.AssetTypeShirt_ljnk:
				return "cy_ljnk";
			case AssetType.AssetTypeShirt_kzcz:
				return "cy_nk";
			case AssetType.AssetTypeTrouse:
			case AssetType.AssetTypeTrouse_ckd:
			case AssetType.AssetTypeTrouse_hkd:
			case AssetType.AssetTypeTrouse_yt:
			case AssetType.AssetTypeTrouse_kj:
			case AssetType.AssetTypeTrouse_kz:
			case AssetType.AssetTypeTrouse_kbd:
			case AssetType.AssetTypeTrouse_ml:
				return "kz_ml";
			case AssetType.AssetTypeTrouse_kyp:
				return "kz_yb";
			case AssetType.AssetTypeTrouse_nk:
				return "kz_nk";
			case AssetType.AssetTypeTrouse_ky:
				return "kz_ky";
		}
		return string.Empty;
	}

	/// <summary>
	/// Same per-platform folders as LoadMaterialAssets, except Android, which uses
	/// streamingAssetsPath here.
	/// </summary>
	private string GetMaterialAssetPathWithName(string materName)
	{
		string result = null;
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			result = Application.dataPath + "/Raw/Materials/" + materName + ".unity3d";
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			Debug.Log("bribevan_错误进来了");
			result = Application.streamingAssetsPath + "/Materials/" + materName + ".unity3d";
		}
		else
		{
			result = Application.dataPath + "/StreamingAssets/Materials/" + materName + ".unity3d";
		}
		return result;
	}

	/// <summary>
	/// Replaces the material's shader with the one of the same name found in the running player.
	/// Shader.Find returns null when no such shader exists.
	/// </summary>
	public void ShaderRecover(Material mater)
	{
		mater.shader = Shader.Find(mater.shader.name);
	}

	/// <summary>
	/// Destroys every live model and the loaded suit, and empties loadAssetDict and objectDict so
	/// later requests start with no models to replace.
	/// </summary>
	private void ClearAllAssets()
	{
		Dictionary<string, GameObject>.ValueCollection.Enumerator enumerator = objectDict.Values.GetEnumerator();
		while (enumerator.MoveNext())
		{
			Destroy(enumerator.Current);
		}
		loadAssetDict.Clear();
		objectDict.Clear();
		Resources.UnloadUnusedAssets();
		if (suit != null)
		{
			Destroy(suit);
			suit = null;
		}
	}

	/// <summary>
	/// "0" shows the female body, anything else the male body; either way shirtNode, suitNode and
	/// any tie become active, while trouseNode is left as it is.
	/// </summary>
	private void ShowAllObjects(string gender)
	{
		if ("0".Equals(gender))
		{
			nvbody.SetActive(true);
			shirtNode.SetActive(true);
			suitNode.SetActive(true);
			if (lingDaiObj != null)
			{
				lingDaiObj.SetActive(true);
			}
		}
		else
		{
			body.SetActive(true);
			shirtNode.SetActive(true);
			suitNode.SetActive(true);
			if (lingDaiObj != null)
			{
				lingDaiObj.SetActive(true);
			}
		}
	}

	/// <summary>
	/// typeStr is "type&amp;gender", where type is a name or number. For AssetTypeSuit_nl or
	/// AssetTypeSuit_lbml the body of that gender, the shirt node and the tie are hidden while the
	/// suit node stays visible; any other type shows them all again.
	/// </summary>
	private void HiddenObjectsWithType(string typeStr)
	{
		string[] parts = typeStr.Split('&');
		AssetType assetType = (AssetType)System.Enum.Parse(typeof(AssetType), parts[0]);
		if (assetType == AssetType.AssetTypeSuit_nl || assetType == AssetType.AssetTypeSuit_lbml)
		{
			if ("1".Equals(parts[1]))
			{
				body.SetActive(false);
			}
			else
			{
				nvbody.SetActive(false);
			}
			shirtNode.SetActive(false);
			suitNode.SetActive(true);
			if (lingDaiObj != null)
			{
				lingDaiObj.SetActive(false);
			}
		}
		else
		{
			if ("1".Equals(parts[1]))
			{
				body.SetActive(true);
			}
			else
			{
				nvbody.SetActive(true);
			}
			shirtNode.SetActive(true);
			suitNode.SetActive(true);
			if (lingDaiObj != null)
			{
				lingDaiObj.SetActive(true);
			}
			Debug.Log("类型不正常~~");
		}
	}


	private void loadAssetBundle(string assetName)
	{
		StartCoroutine(LoadAssetModel(assetName));
	}


	/// <summary>
	/// assetName is "url&amp;version&amp;cache"; the versioned cache is used only when there are at
	/// least three fields and the third is "1". The loader waits for Caching.ready in both
	/// branches, then replaces the current suit with the model from the bundle.
	/// </summary>
	public IEnumerator LoadAssetModel(string assetName)
	{

		Debug.Log("cloth self" + assetName);

		string[] strArr = assetName.Split('&');
		string url = strArr[0];
		WWW www;
		if (strArr.Length >= 3 && "1".Equals(strArr[2]))
		{
			string version = strArr[1];
			while (!Caching.ready)
			{
				yield return null;
			}
			www = WWW.LoadFromCacheOrDownload(url, int.Parse(version));
		}
		else
		{
			while (!Caching.ready)
			{
				yield return null;
			}
			www = new WWW(url);
		}
		yield return www;

		// A failed download or data that is not a bundle keeps the current suit, and the host is
		// still told that loading has ended.
		if (!string.IsNullOrEmpty(www.error) || www.assetBundle == null)
		{
			Debug.Log(www.error);
			AndroidCall.Instance.CallAndroid("suitCompleted");
			yield break;
		}

		string[] allAssetNames = www.assetBundle.GetAllAssetNames();
		string objName = string.Empty;
		string jpgName = string.Empty;
		string jsonName = string.Empty;
		int count = 0;
		foreach (string assetPath in allAssetNames)
		{
			if (assetPath.Contains(".obj") || assetPath.Contains(".fbx"))
			{
				objName = assetPath;
			}
			if (assetPath.Contains(".jpg") || assetPath.Contains(".png") || assetPath.Contains(".dds") || assetPath.Contains(".bmp"))
			{
				jpgName = assetPath;
				count++;
			}
			if (assetPath.Contains(".json"))
			{
				jsonName = assetPath;
			}
			Debug.Log("name:.." + assetPath + "...");
		}
		// The old suit is destroyed only after the download succeeds, so a failed load leaves it
		// in place.
		if (suit != null)
		{
			Destroy(suit);
			suit = null;
		}
		GameObject newSuit = (GameObject)Instantiate(www.assetBundle.LoadAsset(objName));
		Debug.Log("obj 对象.." + newSuit.name);
		suit = newSuit;
		// If both bodies are active, the male body's block runs second and its parent and
		// transform win.
		if (nvbody.activeSelf)
		{
			Debug.Log(string.Concat("women,transform", nvbody.transform.rotation, nvbody.transform.localScale, nvbody.transform.position));
			newSuit.transform.parent = nvbody.transform;
			newSuit.transform.rotation = nvbody.transform.rotation;
			newSuit.transform.localScale = nvbody.transform.localScale;
			newSuit.transform.position = nvbody.transform.position;
		}
		if (body.activeSelf)
		{
			Debug.Log(string.Concat("man,transform", body.transform.rotation, body.transform.localScale, body.transform.position));
			newSuit.transform.parent = body.transform;
			newSuit.transform.rotation = body.transform.rotation;
			newSuit.transform.localScale = body.transform.localScale;
			newSuit.transform.position = body.transform.position;
		}
		www.assetBundle.Unload(false);

		// The host is told the suit finished in both the success and the failure path.
		AndroidCall.Instance.CallAndroid("suitCompleted");
	}


}
