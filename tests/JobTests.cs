using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using Assets.script;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the example's scene, sends messages as the Android app does and runs frames.
public class JobTests : IDisposable
{
	/// <summary>
	/// Read once, before any test changes it, so the constructor can restore the default after
	/// Start_ReadsThePlatformsMaterialsFolder points dataPath at its temp folder.
	/// </summary>
	private static readonly string assets = Application.dataPath;
	/// <summary>
	/// xUnit creates a new instance for each test, so every test gets its own folder. It is the
	/// persistentDataPath given to BuildScene and is where bundles are written; Dispose deletes it
	/// with its contents.
	/// </summary>
	private readonly string dir = Directory.CreateTempSubdirectory().FullName;

	public JobTests()
	{
		// Undo what earlier tests left in static state: the platform, the data path, recorded
		// Android calls, and mouse buttons and axes.
		Application.platform = RuntimePlatform.Android;
		Application.dataPath = assets;
		AndroidJavaObject.received.Clear();
		Input.heldMouseButtons.Clear();
		Input.axes.Clear();
		// BuildScene calls Player.NewScene first, so objects and coroutines from the previous test
		// are gone.
		Program.BuildScene(dir);
	}

	public void Dispose() => Directory.Delete(dir, true);

	// A bundle of "entry" or "entry=text" items; gives its file:// URL.
	private string Bundle(string file, params string[] entries)
	{
		// A name such as "Materials/xf_ml.unity3d" becomes dir/Materials/xf_ml.unity3d. The
		// subfolder is created first.
		string path = Path.Combine(dir, file);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
		{
			foreach (string entry in entries)
			{
				// "xf_ml.mat=Standard" makes an entry xf_ml.mat holding "Standard". "Jacket.fbx"
				// has no text part, so ElementAtOrDefault gives null and the entry stays empty.
				using (StreamWriter writer = new StreamWriter(zip.CreateEntry(entry.Split('=')[0]).Open()))
				{
					writer.Write(entry.Split('=').ElementAtOrDefault(1));
				}
			}
		}
		// The WWW stub reads file: URLs straight from disk.
		return new Uri(path).AbsoluteUri;
	}

	private static void Frames(int count = 1)
	{
		for (int i = 0; i < count; i++)
		{
			Player.Frame(Program.FrameTime);
		}
	}

	private static void Send(string target, string method, string arg = null)
	{
		GameObject.Find(target).SendMessage(method, arg);
		Frames();
	}

	/// <summary>
	/// Entries are joined with '&amp;' into one LoadManyAssets message, then 20 more frames run
	/// before the asserts look at the result.
	/// </summary>
	private static void Load(params string[] entries)
	{
		Send("AssetManager", "LoadManyAssets", string.Join("&", entries));
		Frames(20);
	}

	/// <summary>
	/// The delta is given directly here, unlike Program.Finger, which works it out from the
	/// finger's last point.
	/// </summary>
	private static Touch Finger(TouchPhase phase, float x, float y, float dx = 0, float dy = 0) => new Touch { phase = phase, position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy) };

	/// <summary>
	/// The fingers last for exactly one frame and are then lifted.
	/// </summary>
	private static void Touches(params Touch[] fingers)
	{
		Input.touches = fingers;
		Frames();
		Input.touches = new Touch[0];
	}

	/// <summary>
	/// The first finger sits at the origin, so the distance between the fingers equals the second
	/// finger's x: it starts at 'from' with Began and moves to 'to' on the next frame.
	/// </summary>
	private static void Pinch(float from, float to)
	{
		Touches(Finger(TouchPhase.Stationary, 0, 0), Finger(TouchPhase.Began, from, 0));
		Touches(Finger(TouchPhase.Stationary, 0, 0), Finger(TouchPhase.Moved, to, 0));
	}

	private static Transform Model => GameObject.Find("Model").transform;
	/// <summary>
	/// Looks only at Model's direct children; First throws if the name is missing.
	/// </summary>
	private static GameObject Node(string name) => Enumerable.Range(0, Model.childCount).Select(i => Model.GetChild(i).gameObject).First(o => o.name == name);
	private static string[] Pieces(string node) => Enumerable.Range(0, Node(node).transform.childCount).Select(i => Node(node).transform.GetChild(i).name).ToArray();
	/// <summary>
	/// Reads a private instance field of the AssetManager component; the name must match the field
	/// exactly.
	/// </summary>
	private static T Field<T>(string name) => (T)typeof(AssetManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameObject.Find("AssetManager").GetComponent<AssetManager>());
	private static Material Mat(string name) => Field<Dictionary<string, Material>>("materialAssetDict")[name];

	private static void AssertPose(float y, float z, float turn)
	{
		// Rounding y and z to 3 places and the yaw to 2 absorbs float noise; eulerAngles.y is in 0
		// to 360.
		Assert.Equal((y, z, turn), ((float)Math.Round(Model.position.y, 3), (float)Math.Round(Model.position.z, 3), (float)Math.Round(Model.rotation.eulerAngles.y, 2)));
	}

	[Fact]
	public void Start_LoadsMaterialBundlesAndShowsTheMaleBody()
	{
		Bundle("Materials/xf_ml.unity3d", "xf_ml.mat=Standard", "xf_ml&ao.png", "xf_ml&nm.png", "xf_ml&cl.png", "xf_ml&me.png");
		Bundle("Materials/cy_ml.unity3d", "cy_ml.mat=Custom/Transparent", "cy_ml&ao.png");
		Bundle("Materials/xf_ml_d1&A.unity3d", "xf_ml_d1&ao&ST.png");
		// The single frame after building runs each component's Start, and the asserts below show
		// that the material bundles were read by then.
		Frames();
		Assert.Equal("Standard", Mat("xf_ml").shader.name);
		// The texture suffixes map to slots: &ao to _OcclusionMap, &nm to _BumpMap, &cl to _Albedo
		// and &me to _MetallicGlossMap.
		Assert.Equal(new[] { "xf_ml&ao", "xf_ml&nm", "xf_ml&cl", "xf_ml&me" }, new[] { "_OcclusionMap", "_BumpMap", "_Albedo", "_MetallicGlossMap" }.Select(slot => Mat("xf_ml").GetTexture(slot).name));
		Assert.Equal("cy_ml&ao", Mat("cy_ml").GetTexture("_AOTex").name);
		// The variant texture is stored under its bundle's name without .unity3d, "xf_ml_d1&A".
		Assert.Equal("xf_ml_d1&ao&ST", Field<Dictionary<string, Texture>>("aoAssetDict")["xf_ml_d1&A"].name);
		Assert.Equal(new[] { "unityCompleted" }, AndroidJavaObject.received);
		Assert.True(Node("body").activeSelf);
		Assert.False(Node("nvbody").activeSelf);
	}

	[Theory]
	[InlineData(RuntimePlatform.IPhonePlayer, "Raw/Materials")]
	[InlineData(RuntimePlatform.LinuxPlayer, "StreamingAssets/Materials")]
	public void Start_ReadsThePlatformsMaterialsFolder(RuntimePlatform platform, string folder)
	{
		// dataPath is the temp folder, so the platform's folder (Raw/Materials for iPhone,
		// StreamingAssets/Materials for Linux) is written beneath it.
		Application.platform = platform;
		Application.dataPath = dir;
		Bundle(folder + "/kz_ml.unity3d", "kz_ml.mat=Standard");
		Frames();
		Assert.NotNull(Mat("kz_ml"));
	}

	[Fact]
	public void ChangedSex_OneShowsTheMaleBodyElseTheFemale()
	{
		Frames();
		// "0" shows the female body and "1" the male.
		Send("AssetManager", "changedSex", "0");
		Assert.Equal((false, true), (Node("body").activeSelf, Node("nvbody").activeSelf));
		Send("AssetManager", "changedSex", "1");
		Assert.Equal((true, false), (Node("body").activeSelf, Node("nvbody").activeSelf));
	}

	[Fact]
	public void LoadManyAssets_PutsPiecesUnderTheirNodesAndFabricOnTheShirt()
	{
		Bundle("Materials/cy_ml.unity3d", "cy_ml.mat=Standard");
		Bundle("Materials/cy_ml_jia.unity3d", "cy_ml_jia.mat=Standard");
		Frames();
		// Each item is URL*version*type*hasCache, and the type may be a name or a number: 13 means
		// a shirt, as the AssetModel test shows. The fabric with AssetTypeShirt_ml goes to cy_ml's
		// main texture and to cy_ml_jia's _Albedo.
		Load(Bundle("jacket.unity3d", "Jacket.fbx") + "*1*AssetTypeSuit*1", Bundle("shirt.unity3d", "Shirt.obj") + "*1*13*0", Bundle("fabric.unity3d", "Fabric.jpg") + "*2*AssetTypeShirt_ml*1");
		Assert.Equal(new[] { "Jacket" }, Pieces("suitNode"));
		Assert.Equal(new[] { "Shirt" }, Pieces("shirtNode"));
		Assert.True(Node("suitNode").transform.GetChild(0).gameObject.activeSelf);
		Assert.Equal("Fabric", Mat("cy_ml").mainTexture.name);
		Assert.Equal("Fabric", Mat("cy_ml_jia").GetTexture("_Albedo").name);
		Assert.Equal("clothCompleted", AndroidJavaObject.received.Last());
		// Only one frame runs after this message before the next batch is sent, yet the tie still
		// ends up under shirtNode. Each of the three LoadManyAssets messages reports
		// clothCompleted once.
		Send("AssetManager", "LoadManyAssets", Bundle("tie.unity3d", "Tie.fbx") + "*1*12*1");
		Load(Bundle("trousers.unity3d", "Trousers.fbx") + "*1*19*1", Bundle("vest.unity3d", "Vest.fbx") + "*1*3*1");
		Assert.Equal(new[] { "Jacket", "Vest", "Shirt", "Tie", "Trousers" }, Pieces("suitNode").Concat(Pieces("shirtNode")).Concat(Pieces("trouseNode")));
		Assert.Equal(3, AndroidJavaObject.received.Count(message => message == "clothCompleted"));
	}

	[Fact]
	public void AssetModel_ReadsTypeNamesAndNumbersWithFallbacksForEmptyFields()
	{
		AssetManager.AssetModel model = new AssetManager.AssetModel();
		// "a.unity3d*3*13*0" gives a shirt, version "3", hasCache "0" and no texture. Empty fields
		// fall back to AssetTypeOther, "1", "1" and a texture.
		model.SetValues("a.unity3d*3*13*0");
		Assert.Equal((AssetManager.AssetType.AssetTypeShirt, "3", "0", false), (model.type, model.version, model.hasCache, model.isTexture));
		model = new AssetManager.AssetModel();
		model.SetValues("a.unity3d***");
		Assert.Equal((AssetManager.AssetType.AssetTypeOther, "1", "1", true), (model.type, model.version, model.hasCache, model.isTexture));
		model = new AssetManager.AssetModel();
		model.SetValues("a*1*AssetTypeTrouse_kyp*1");
		Assert.False(model.isTexture);
		model.SetValues("a*1*AssetTypeShirt_kzcz*1");
		Assert.True(model.isTexture);
		// Fewer than the needed fields, as in "a*1", makes SetValues throw.
		Assert.Throws<IndexOutOfRangeException>(() => model.SetValues("a*1"));
	}

	[Theory]
	[InlineData("AssetTypeSuit_zszmj", "suitNode")]
	[InlineData("12", "shirtNode")]
	[InlineData("AssetTypeTrouse_kyp", "trouseNode")]
	public void LoadManyAssets_PutsAPieceUnderTheNodeOfItsType(string type, string node)
	{
		Frames();
		// Suffixed type names go to their prefix's node, and the number 12 also goes to shirtNode.
		Load(Bundle("piece.unity3d", "Piece.fbx") + "*1*" + type + "*1");
		Assert.Equal(new[] { "Piece" }, Pieces(node));
	}

	[Theory]
	[InlineData("AssetTypeSuit_lbml", "xf_lb")]
	[InlineData("AssetTypeTrouse_ky", "kz_ky")]
	public void LoadManyAssets_PutsAFabricOnTheMaterialOfItsType(string type, string material)
	{
		Bundle("Materials/" + material + ".unity3d", material + ".mat=Standard");
		Frames();
		Load(Bundle("cloth.unity3d", "Cloth.png") + "*1*" + type + "*1");
		Assert.Equal("Cloth", Mat(material).mainTexture.name);
	}

	[Fact]
	public void LoadManyAssets_SkipsAUrlWithoutUnity3dAndAFailedDownload()
	{
		Frames();
		string missing = new Uri(Path.Combine(dir, "missing.unity3d")).AbsoluteUri;
		File.WriteAllText(Path.Combine(dir, "text.unity3d"), "not a bundle");
		// Four items: a URL without .unity3d, a missing file, a file that is not a zip, and a good
		// bundle. Only the trousers are placed, and clothCompleted is still reported.
		Load(Bundle("jacket.zip", "Jacket.fbx") + "*1*0*1", missing + "*1*13*1", new Uri(Path.Combine(dir, "text.unity3d")).AbsoluteUri + "*1*5*0", Bundle("trousers.unity3d", "Trousers.fbx") + "*1*19*0");
		Assert.Empty(Pieces("suitNode"));
		Assert.Empty(Pieces("shirtNode"));
		Assert.Equal(new[] { "Trousers" }, Pieces("trouseNode"));
		Assert.Equal("clothCompleted", AndroidJavaObject.received.Last());
	}

	[Fact]
	public void LoadManyAssets_ASameTypePieceReplacesTheEarlierOne()
	{
		Frames();
		Load(Bundle("old.unity3d", "Old.fbx") + "*1*0*1");
		// Type 0 and AssetTypeSuit share suitNode, so the second piece replaces the first.
		Load(Bundle("new.unity3d", "New.fbx") + "*1*AssetTypeSuit*1");
		Assert.Equal(new[] { "New" }, Pieces("suitNode"));
	}

	[Fact]
	public void ChangeTextureAo_PutsTheModesVariantAndTheSuffixsTexturesInTheirSlots()
	{
		Bundle("Materials/xf_ml.unity3d", "xf_ml.mat=Standard");
		Bundle("Materials/cy_ao.unity3d", "cy_ao.mat=Standard");
		Bundle("Materials/xf_ml_d3&B.unity3d", "xf_ml_d3&ao&ST.png");
		Bundle("Materials/cy_ao&B.unity3d", "cy_ao&ao&LS.png");
		Frames();
		// "2&B" is mode 2 and suffix B: xf_ml takes the xf_ml_d3&B variant's texture, and cy_ao
		// takes cy_ao&B's as its main texture.
		Send("AssetManager", "ChangeTextureAo", "2&B");
		Assert.Equal("xf_ml_d3&ao&ST", Mat("xf_ml").GetTexture("_OcclusionMap").name);
		Assert.Equal("cy_ao&ao&LS", Mat("cy_ao").mainTexture.name);
	}

	[Fact]
	public void ChangeTextureAo_ModeMinusOneSkipsTheVariants()
	{
		Bundle("Materials/xf_ml.unity3d", "xf_ml.mat=Standard");
		Bundle("Materials/kz_ml.unity3d", "kz_ml.mat=Standard");
		Bundle("Materials/xf_ml_d1&C.unity3d", "xf_ml_d1&ao&ST.png");
		Bundle("Materials/kz_ml&C.unity3d", "kz_ml&ao&JD.png");
		Frames();
		// With mode -1, xf_ml's occlusion slot stays empty even though xf_ml_d1&C exists, while
		// kz_ml still takes kz_ml&C in _AOTex.
		Send("AssetManager", "ChangeTextureAo", "-1&C");
		Assert.Null(Mat("xf_ml").GetTexture("_OcclusionMap"));
		Assert.Equal("kz_ml&ao&JD", Mat("kz_ml").GetTexture("_AOTex").name);
	}

	[Fact]
	public void UnloadAssetWithType_DestroysThatPiece()
	{
		Frames();
		Load(Bundle("jacket.unity3d", "Jacket.fbx") + "*1*0*1");
		Send("AssetManager", "UnloadAssetWithType", "AssetTypeSuit");
		Assert.Empty(Pieces("suitNode"));
	}

	[Fact]
	public void ClearAllAssets_DestroysEveryPieceAndTheSuit()
	{
		Frames();
		Load(Bundle("jacket.unity3d", "Jacket.fbx") + "*1*0*1", Bundle("shirt.unity3d", "Shirt.fbx") + "*1*13*1");
		// loadAssetBundle uses '&' between its fields, not '*'. The three frames let the suit be
		// placed under the body.
		Send("AssetManager", "loadAssetBundle", Bundle("suit.unity3d", "Suit.fbx") + "&1&0");
		Frames(3);
		Send("AssetManager", "ClearAllAssets");
		// Pieces("body") being empty shows that the suit placed on the body is gone too.
		Assert.Empty(Pieces("suitNode").Concat(Pieces("shirtNode")).Concat(Pieces("body")));
	}

	[Fact]
	public void ShowAllObjects_ShowsTheBodyOfTheGenderTheNodesAndTheTie()
	{
		Frames();
		// A necktie type is placed under shirtNode, which is why the tie is read as shirtNode's
		// first child below.
		Load(Bundle("tie.unity3d", "Tie.fbx") + "*1*AssetTypeNeckTie_ys*1");
		Send("AssetManager", "HiddenObjectsWithType", "AssetTypeSuit_nl&1");
		Send("AssetManager", "ShowAllObjects", "1");
		Assert.All(new[] { Node("body"), Node("shirtNode"), Node("suitNode"), Node("shirtNode").transform.GetChild(0).gameObject }, o => Assert.True(o.activeSelf));
		Send("AssetManager", "ShowAllObjects", "0");
		Assert.True(Node("nvbody").activeSelf);
	}

	[Fact]
	public void HiddenObjectsWithType_ALiningHidesTheBodyShirtAndTieAndOtherTypesShowThem()
	{
		Frames();
		Load(Bundle("tie.unity3d", "Tie.fbx") + "*1*12*1");
		GameObject tie = Node("shirtNode").transform.GetChild(0).gameObject;
		// A lining type hides the male body, shirtNode and the tie but leaves suitNode shown; a
		// plain shirt type shows them all again.
		Send("AssetManager", "HiddenObjectsWithType", "AssetTypeSuit_lbml&1");
		Assert.Equal((false, false, false, true), (Node("body").activeSelf, Node("shirtNode").activeSelf, tie.activeSelf, Node("suitNode").activeSelf));
		Send("AssetManager", "HiddenObjectsWithType", "AssetTypeShirt&1");
		Assert.Equal((true, true, true, true), (Node("body").activeSelf, Node("shirtNode").activeSelf, tie.activeSelf, Node("suitNode").activeSelf));
	}

	[Fact]
	public void LoadAssetBundle_PutsTheSuitOnTheActiveBody()
	{
		Frames();
		Send("AssetManager", "loadAssetBundle", Bundle("suit1.unity3d", "Suit1.fbx") + "&1&1");
		Frames(3);
		Assert.Equal(new[] { "Suit1" }, Pieces("body"));
		// The suit sits at the body's world position.
		Assert.Equal(Node("body").transform.position, Node("body").transform.GetChild(0).position);
		Assert.Equal("suitCompleted", AndroidJavaObject.received.Last());
		File.WriteAllText(Path.Combine(dir, "text.unity3d"), "not a bundle");
		AndroidJavaObject.received.Clear();
		// A file that is not a bundle leaves Suit1 in place, yet suitCompleted is still reported.
		Send("AssetManager", "loadAssetBundle", new Uri(Path.Combine(dir, "text.unity3d")).AbsoluteUri + "&1&0");
		Frames(3);
		Assert.Equal(new[] { "Suit1" }, Pieces("body"));
		Assert.Equal(new[] { "suitCompleted" }, AndroidJavaObject.received);
	}

	[Fact]
	public void LoadAssetBundle_ReplacesThePreviousSuitOnTheFemaleBody()
	{
		Frames();
		Send("AssetManager", "loadAssetBundle", Bundle("suit1.unity3d", "Suit1.fbx") + "&1&1");
		Frames(3);
		Send("AssetManager", "changedSex", "0");
		Send("AssetManager", "loadAssetBundle", Bundle("suit2.unity3d", "Suit2.fbx") + "&1&0");
		Frames(3);
		// After changedSex 0, the new suit goes on nvbody and the earlier one is removed from
		// body.
		Assert.Empty(Pieces("body"));
		Assert.Equal(new[] { "Suit2" }, Pieces("nvbody"));
	}

	[Fact]
	public void OneFingerDrag_TurnsTheModelAndStopsAutoRotation()
	{
		Frames();
		Send("Model", "shouldAotuRotate", "1");
		// A single 20-pixel drag turns the model from 180 to 170.58 degrees. The 30 frames that
		// follow add no turn, even though auto rotation was switched on.
		Touches(Finger(TouchPhase.Moved, 120, 100, 20, 0));
		Frames(30);
		AssertPose(0, 7.8f, 170.58f);
	}

	[Fact]
	public void VerticalDrag_MovesOnlyWhenZoomedInAndWithinTheTranslationRange()
	{
		Frames();
		// At the start distance a vertical drag does nothing.
		Touches(Finger(TouchPhase.Moved, 0, 100, 0, 100));
		AssertPose(0, 7.8f, 180);
		// 300 pixels of pinch bring z from 7.8 to 4.8; after that, a 100-pixel drag raises y by
		// 0.05.
		Pinch(100, 400);
		Touches(Finger(TouchPhase.Moved, 0, 100, 0, 100));
		AssertPose(0.05f, 4.8f, 180);
		// A 2000-pixel drag would leave the allowed range, so y does not move at all rather than
		// being clamped.
		Touches(Finger(TouchPhase.Moved, 0, 2000, 0, 2000));
		AssertPose(0.05f, 4.8f, 180);
	}

	[Fact]
	public void Pinch_MovesZWithinTheDistanceRange()
	{
		Frames();
		// 100 pixels of pinch move z by 1, from 7.8 to 6.8.
		Pinch(100, 200);
		AssertPose(0, 6.8f, 180);
	}

	[Fact]
	public void RepeatedPinch_ZoomingOutDriftsBackAndClampsToTheRange()
	{
		Frames();
		Pinch(0, 100);
		Touches(Finger(TouchPhase.Moved, 0, 200, 0, 200));
		Touches(Finger(TouchPhase.Stationary, 0, 0), Finger(TouchPhase.Moved, 50, 0));
		AssertPose(0.09f, 7.3f, 180);
		// The pinch from 50 to 2000 would push z far past 1, so z clamps at 1. Closing to 0 then
		// clamps it back at 7.8, and y drops again on that zoom-out, from 0.09 to 0.081.
		Touches(Finger(TouchPhase.Stationary, 0, 0), Finger(TouchPhase.Moved, 2000, 0));
		AssertPose(0.09f, 1, 180);
		Touches(Finger(TouchPhase.Stationary, 0, 0), Finger(TouchPhase.Moved, 0, 0));
		AssertPose(0.081f, 7.8f, 180);
	}

	[Fact]
	public void Tap_OnTheModelTellsAndroidClickHide()
	{
		Frames();
		// A finger lifted after moving (delta 20,0) is not a tap; lifted with no delta, it sends
		// ClickHide.
		Touches(Finger(TouchPhase.Ended, 30, 10, 20, 0));
		Assert.DoesNotContain("ClickHide", AndroidJavaObject.received);
		Touches(Finger(TouchPhase.Ended, 10, 10));
		Assert.Equal("ClickHide", AndroidJavaObject.received.Last());
	}

	[Fact]
	public void ShouldAotuRotate_OneTurns35DegreesASecondElseStops()
	{
		Frames();
		Send("Model", "shouldAotuRotate", "1");
		// Send ran one frame, so 59 more make 60 frames, one second: 180 + 35 = 215. After "0" the
		// yaw stays at 215.
		Frames(59);
		AssertPose(0, 7.8f, 215);
		Send("Model", "shouldAotuRotate", "0");
		Frames(10);
		AssertPose(0, 7.8f, 215);
	}

	[Fact]
	public void SwitchCamera_TweensToTheNamedViewpoint()
	{
		Frames();
		// The viewpoints resource puts jacket at y -0.5, z 4, yaw 180 and back at yaw 0. An
		// unknown name or an empty one leaves the pose as it is.
		Send("Model", "switchCamera", "jacket");
		Frames(100);
		AssertPose(-0.5f, 4, 180);
		Send("Model", "switchCamera", "back");
		Frames(100);
		AssertPose(0, 7.8f, 0);
		Send("Model", "switchCamera", "nosuch");
		Send("Model", "switchCamera", "");
		Frames(100);
		AssertPose(0, 7.8f, 0);
	}

	[Fact]
	public void ResetMode_OneJumpsBackElseGlidesBack()
	{
		// posTxt is replaced before the first frame with a jacket viewpoint that also scales the
		// model to 2, so a reset must undo the scale too.
		GameObject.Find("Model").GetComponent<CameraMove>().posTxt = new TextAsset("{\"data\":[{\"widgetName\":\"jacket\",\"move_y\":-0.5,\"move_z\":4,\"move_time\":1,\"rotate_y\":180,\"rotate_time\":1,\"scale_x\":2,\"scale_y\":2,\"scale_z\":2,\"scale_time\":1}]}");
		Frames();
		Send("Model", "switchCamera", "jacket");
		Frames(100);
		Touches(Finger(TouchPhase.Moved, 120, 100, 20, 0));
		// Mode 0 glides: after 30 frames z is only part of the way back; after 50 more both the
		// pose and the scale are restored.
		Send("Model", "resetMode", "0");
		Frames(30);
		Assert.InRange(Model.position.z, 4.5f, 7.5f);
		Frames(50);
		AssertPose(0, 7.8f, 180);
		Assert.Equal(1, Math.Round(Model.localScale.x, 3));
		Send("Model", "switchCamera", "jacket");
		Frames(100);
		Send("Model", "resetMode", "1");
		AssertPose(0, 7.8f, 180);
		Assert.Equal(1, Model.localScale.x);
		Send("Model", "switchCamera", "jacket");
		Frames(10);
		// Resetting at once during a running switch (only 10 of its frames played) holds: 100
		// later frames leave the model at the start pose.
		Send("Model", "resetMode", "1");
		Frames(100);
		AssertPose(0, 7.8f, 180);
		Assert.Equal(1, Model.localScale.x);
	}

	private class MouseCamera : CameraMove
	{
		/// <summary>
		/// Only the mouse path runs each LateUpdate, so touches play no part in this test.
		/// </summary>
		protected override void LateUpdate() => AroundByMouseInput();
	}

	[Fact]
	public void AroundByMouseInput_DragTurnsAndWheelZooms()
	{
		// GameObject.Find skips inactive objects, so "Model" now finds the new one. The new model
		// starts with no rotation.
		GameObject.Find("Model").SetActive(false);
		GameObject mouse = new GameObject("Model");
		mouse.transform.position = new Vector3(0, 0, 7.8f);
		MouseCamera camera = mouse.AddComponent<MouseCamera>();
		camera.target = GameObject.Find("Main Camera").transform;
		camera.posTxt = new TextAsset("{\"data\":[]}");
		camera.canScale = true;
		Input.heldMouseButtons.Add(0);
		Input.axes["Mouse X"] = 2;
		Frames();
		Input.heldMouseButtons.Clear();
		Input.axes["Mouse ScrollWheel"] = 1;
		Frames();
		// Mouse X 2 with button 0 held turns the yaw from 0 to 350, that is by -10. In the second
		// frame the button is released, so only the wheel acts and moves z from 7.8 to 7.7.
		AssertPose(0, 7.7f, 350);
	}

	[Fact]
	public void ScreenShot_WritesAJpgAndLogsItsName()
	{
		// The file is removed first so the asserts see one written by this run.
		string photo = "/mnt/sdcard/DCIM/ARphoto/IxlaNiaShareImage.jpg";
		if (File.Exists(photo))
		{
			File.Delete(photo);
		}
		Frames();
		Send("Model", "ScreenShot");
		Assert.Equal(new[] { "IxlaNiaShareImage.jpg" }, File.ReadAllLines(Path.Combine(dir, "test.txt")));
		// 0xFF 0xD8 is the JPEG start-of-image marker.
		Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(photo).Take(2));
		// Off Android, the photo goes to persistentDataPath instead.
		Application.platform = RuntimePlatform.LinuxPlayer;
		Send("Model", "ScreenShot");
		Assert.True(File.Exists(Path.Combine(dir, "IxlaNiaShareImage.jpg")));
	}

	[Fact]
	public void Helper_RoundTripsTheViewpointJson()
	{
		string file = Path.Combine(dir, "json", "pos.txt");
		// The json folder does not exist beforehand; the round trip shows WriteTxt creates it.
		Helper.WriteTxt(file, Helper.serJson(new Basejson { data = new List<WidgetValue> { new WidgetValue { widgetName = "a", move_z = 2.5f } } }));
		WidgetValue read = Helper.DesJsonFromFile(file).Single();
		Assert.Equal(("a", 2.5f), (read.widgetName, read.move_z));
		// A missing file gives null.
		Assert.Null(Helper.DesJsonFromFile(Path.Combine(dir, "none.txt")));
		Assert.Equal(new[] { "full", "jacket", "back" }, Helper.DesJsonFromRes("viewpoints").Select(v => v.widgetName));
	}

	[Fact]
	public void Helper_WritesTheCacheFileAndDeletesFilesAndFolders()
	{
		Application.temporaryCachePath = dir;
		string cache = Path.Combine(dir, "cacheTxt", "asset.txt");
		// The cache file is temporaryCachePath/cacheTxt/asset.txt, with one line per string.
		Helper.WriteCacheLine(new[] { "a", "b" });
		Assert.Equal(new[] { "a", "b" }, File.ReadAllLines(cache));
		Helper.deletFile(cache);
		Assert.False(File.Exists(cache));
		Helper.WriteCacheLine(new[] { "a" });
		// Given the file's path, deletDir removes the folder that holds it.
		Helper.deletDir(cache);
		Assert.False(Directory.Exists(Path.GetDirectoryName(cache)));
		Directory.CreateDirectory(Path.Combine(dir, "x", "y"));
		File.WriteAllText(Path.Combine(dir, "x", "y", "z.txt"), "");
		// A folder with nested content is removed whole.
		Helper.deletFileOrDir(Path.Combine(dir, "x"));
		Assert.False(Directory.Exists(Path.Combine(dir, "x")));
	}

	[Fact]
	public void Helper_GivesTimeStampsAndDeadLines()
	{
		long seconds = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		// GetTimeStamp() is in seconds and GetTimeStamp(false) in milliseconds. DeadLine(2) lies
		// two days, 2 × 86,400,000 ms, ahead, give or take a second.
		Assert.InRange(Helper.GetTimeStamp(), seconds - 1, seconds + 2);
		Assert.InRange(Helper.GetTimeStamp(false), seconds * 1000 - 1000, seconds * 1000 + 2000);
		Assert.InRange(Helper.DeadLine(2) - Helper.GetTimeStamp(false), 2 * 86400000L - 1000, 2 * 86400000L);
	}
}
