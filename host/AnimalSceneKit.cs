using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	/// What every animal's additive scene ("<animal>inmapscene") holds, for the animal scene builders: the scene root
	/// (AnimalMapScene), the animal (its PostmanAnimal with the AnimalStateMachine, gift position, watch and mail
	/// zones), the cycle of its states, its head turning (LookObject) and its sound dictionary.
	public static class AnimalSceneKit
	{
		/// The scene root, named "<Animal>InMapScene"; the loader moves it to its place once it has registered.
		public static AnimalMapScene Scene(AnimalType animalType)
		{
			return SceneKit.Add<AnimalMapScene>(SceneKit.Object(animalType + "InMapScene"), "animalType", animalType,
				"postmanAnimalList", new List<PostmanAnimal>(), "animalStateMachineList", new List<AnimalStateMachine>());
		}

		/// An animal of the scene: T and its AnimalStateMachine on one object, its gift position, the watch zone (a
		/// trigger of watchRadius around it where the passing panda is waved at) and the mail zone (a trigger of
		/// mailRadius where the panda hands over the animal's mail), both on the Ignore Raycast layer.
		public static T Animal<T>(AnimalMapScene scene, AnimalType animalType, Vector3 localPosition, float watchRadius = 10f, float mailRadius = 3f) where T : PostmanAnimal
		{
			GameObject go = SceneKit.Object(animalType.ToString(), scene.transform, localPosition);
			AnimalStateMachine machine = SceneKit.Add<AnimalStateMachine>(go, "animalType", animalType, "animalStatesForStart", new List<AnimalState>());
			Transform gift = SceneKit.Object(animalType + "GiftPosition", go.transform, new Vector3(1.5f, 0f, -1f)).transform;
			GameObject watch = SceneKit.Object(animalType + "WatchZone", scene.transform, localPosition);
			SceneKit.Sphere(watch, watchRadius, true);
			GameObject mail = SceneKit.Object(animalType + "MailZone", scene.transform, localPosition + new Vector3(0f, 0f, -2f));
			watch.layer = mail.layer = Scenes.MapScene.ZoneLayer; // Ignore Raycast, as the map's zones: touches on the ground pass them
			SceneKit.Sphere(mail, mailRadius, true);
			AnimalMailInteraction mailInteraction = mail.AddComponent<AnimalMailInteraction>();
			T animal = SceneKit.Add<T>(go, "animalType", animalType, "giftPosition", gift, "animalMailInteraction", mailInteraction);
			SceneKit.Add<AnimalWatchInteraction>(watch, "animal", animal);
			mailInteraction.animalReceiver = animal;
			scene.postmanAnimalList.Add(animal);
			scene.animalStateMachineList.Add(machine);
			return animal;
		}

		/// The states' cycle: each state's nextState is the one after it, the last one's the first; the machine starts
		/// at one of startStates (all of the cycle when none is given).
		public static void Cycle(AnimalStateMachine machine, AnimalState[] cycle, params AnimalState[] startStates)
		{
			for (int i = 0; i < cycle.Length; i++) cycle[i].nextState = cycle[(i + 1) % cycle.Length];
			SceneKit.Get<List<AnimalState>>(machine, "animalStatesForStart").AddRange(startStates.Length > 0 ? startStates : cycle);
		}

		/// A LookObject turning `rotating` toward a target, within maximumAngle of its front (a child of it).
		public static LookObject Look(GameObject on, Transform rotating, float maximumAngle = 90f)
		{
			Transform front = SceneKit.Object(rotating.name + "Front", rotating, Vector3.forward).transform;
			return SceneKit.Add<LookObject>(on, "rotatingObject", rotating, "headFrontDirection", front, "maximumAngle", maximumAngle);
		}

		/// The animal's sound dictionary "<Animal>InMapSounds", with its hello ("<Animal>VoiceHello") and the sounds given.
		public static GameObject Sounds(AnimalMapScene scene, AnimalType animalType, params string[] sounds)
		{
			List<string> all = new List<string>(sounds) { animalType + "VoiceHello" };
			GameObject set = SceneKit.SoundSet(animalType + "InMapSounds", animalType + "InMapSounds", true, 1f, all.ToArray());
			set.transform.parent = scene.transform;
			return set;
		}

		/// A LeanTweenPath through points given in the scene's space (LeanTween's groups of four: start, end control,
		/// start control, end).
		public static LeanTweenPath Path(AnimalMapScene scene, string name, params Vector3[] points)
		{
			GameObject go = SceneKit.Object(name, scene.transform);
			Transform[] pts = new Transform[points.Length];
			for (int i = 0; i < points.Length; i++) pts[i] = SceneKit.Object(name + i, go.transform, points[i]).transform;
			return SceneKit.Add<LeanTweenPath>(go, "pts", pts);
		}
	

		/// An Animator on `on` with the AnimationSequence that hears its clips' end events; its table starts with
		/// "EmptyState" (what interrupts play).
		public static Animator Animator(GameObject on)
		{
			on.AddComponent<AnimationSequence>();
			Animator animator = on.AddComponent<Animator>();
			animator.AddState("EmptyState", 0f);
			return animator;
		}

		/// Clips played once, each `length` long and sending at its end the event its AnimationSequence waits for:
		/// pairs of clip name and end event.
		public static void Once(Animator animator, float length, params string[] clipsAndEndEvents)
		{
			for (int i = 0; i + 1 < clipsAndEndEvents.Length; i += 2)
				animator.AddState(clipsAndEndEvents[i], length).Event(length, "OnAnimationSequenceEvent", clipsAndEndEvents[i + 1]);
		}

		/// Looping clips, each `length` long.
		public static void Loops(Animator animator, float length, params string[] clips)
		{
			foreach (string clip in clips) animator.AddState(clip, length, true);
		}

		/// The rig of an animal whose model and path are animated apart (dog, cat, racoon, hippo): the model Animator on
		/// the animal itself (its clip events reach the states), the path Animator on its child "<Animal>Path", and a
		/// body ("<Animal>Body", turning all round about y) and head ("<Animal>Head") that look at the panda; the animal faces -z,
		/// the side of the map the panda comes from.
		public struct Rig
		{
			public Animator model, path;
			public LookObject head, body;
		}

		public static Rig ModelAndPath(PostmanAnimal animal)
		{
			string name = animal.animalType.ToString();
			Rig rig = new Rig { model = Animator(animal.gameObject), path = Animator(SceneKit.Object(name + "Path", animal.transform)) };
			Transform body = SceneKit.Object(name + "Body", animal.transform).transform;
			Transform head = SceneKit.Object(name + "Head", body, new Vector3(0f, 1f, 0.5f)).transform;
			rig.body = Look(body.gameObject, body, 180f);
			rig.head = Look(head.gameObject, head);
			rig.body.isYAxelOnly = true;
			rig.head.headFrontDirection.parent = body; // the head's front turns with the body, not with the head
			animal.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
			return rig;
		}
	}
}
