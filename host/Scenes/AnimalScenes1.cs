using UnityEngine;

namespace Host.Scenes
{
	/// The additive scenes of the dog, the cat, the racoon and the hippo ("<animal>inmapscene"), loaded by their
	/// AnimalMapSceneLoader when the panda comes near: each animal with its states' cycle, its model and path
	/// animators (clip lengths, loops and the events the states wait for), its head and body turning to the panda,
	/// its props and sound dictionary, and its watch and mail zones.
	public static class AnimalScenes1
	{
		/// The dog: stands idle, fetches its bone, goes to clean it, places it around three times, puts it back, goes back to idle.
		public static void Dog()
		{
			AnimalMapScene scene = AnimalSceneKit.Scene(AnimalType.Dog);
			Dog dog = AnimalSceneKit.Animal<Dog>(scene, AnimalType.Dog, Vector3.zero);
			AnimalSceneKit.Rig rig = AnimalSceneKit.ModelAndPath(dog);
			AnimalSceneKit.Loops(rig.model, 1f, "standidle", "walk", "standwave", "crouchWave");
			rig.model.AddState("cleaning", 1.5f, true).Event(0.5f, "DogCleaningSound");
			AnimalSceneKit.Once(rig.model, 1f, "toCrouch", "OnToCrouchFinished", "holdingBone", "OnHoldingBoneFinished");
			AnimalSceneKit.Once(rig.path, 4f, "DogPathGotoBone", "OnGotoBoneFinished", "DogPathGotoCleaning", "OnGotoCleaningFinished",
				"DogPathPlaceBone", "OnPlaceBoneFinished", "DogPathPlaceBone2", "OnPlaceBoneFinished2", "DogPathPlaceBone3", "OnPlaceBoneFinished3",
				"DogPathPutBoneBack", "OnPutBoneBackFinished", "DogPathGotoIdle", "OnGotoIdleFinished");
			Transform mouth = SceneKit.Object("DogMouth", rig.head.transform, new Vector3(0f, -0.2f, 0.3f)).transform;
			Transform paw = SceneKit.Object("DogPaw", dog.transform, new Vector3(0.3f, 0.2f, 0.5f)).transform;
			DogBone bone = SceneKit.Add<DogBone>(SceneKit.Object("DogBone", scene.transform, new Vector3(3f, 0f, 2f)));
			Transform brush = SceneKit.Object("DogBrush", scene.transform, new Vector3(-3f, 0f, 2f)).transform;
			Set(dog, "dogModelAnimator", rig.model, "dogPathAnimator", rig.path, "headLookObject", rig.head, "bodyLookObject", rig.body,
				"dogBone", bone, "dogBoneAttachPoint", mouth);
			GameObject go = dog.gameObject;
			DogStateStandIdle idle = go.AddComponent<DogStateStandIdle>();
			AnimalSceneKit.Cycle(go.GetComponent<AnimalStateMachine>(), new AnimalState[] {
				idle, go.AddComponent<DogStateGotoBone>(), go.AddComponent<DogStateGotoCleaning>(),
				SceneKit.Add<DogStateCleaning>(go, "brush", brush, "brushAttachPoint", paw), go.AddComponent<DogStatePlaceBone>(),
				go.AddComponent<DogStatePutBoneBack>(), go.AddComponent<DogStateGotoIdle>() }, idle);
			AnimalSceneKit.Sounds(scene, AnimalType.Dog, "dogBrushingBone", "dogVoiceHuh");
		}

		static void Set(object target, params object[] fields)
		{
			for (int i = 0; i + 1 < fields.Length; i += 2) SceneKit.Set(target, (string)fields[i], fields[i + 1]);
		}
	}
}
