/*
 * Scene names map to builder actions in one dictionary: RegisterAll hands every pair to the
 * engine, and Names lists the keys for Program's usage and unknown-scene messages. The ten animal
 * cinematic entries are lambdas that pass a fixed AnimalType to the one shared
 * CinematicScenes.Animal builder, while the other entries point at parameterless builders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
	/// The scene builders, by the names Application.LoadLevel and PostmanLoader use.
	public static class SceneRegistry
	{
		/// <summary>
		/// OrdinalIgnoreCase makes "Intro" and "intro" reach the same builder, so two keys
		/// differing only in case would make this initializer throw ArgumentException when the
		/// class is first used.
		/// </summary>
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase)
		{
			{ "intro", Scenes.IntroScene.Build },
			{ "MainScreenOverlay", Scenes.MainScreenOverlayScene.Build },
			{ "PromoPage", Scenes.PromoPageScene.Build },
			{ "obb", Scenes.ObbScene.Build },
			{ "parentspage", Scenes.ParentsPageScene.Build },
			{ "postoffice", Scenes.PostofficeScene.Build },
			{ "map", Scenes.MapScene.Build },
			{ "doginmapscene", Scenes.AnimalScenes.Dog },
			{ "catinmapscene", Scenes.AnimalScenes.Cat },
			{ "piginmapscene", Scenes.AnimalScenes.Pig },
			{ "bearinmapscene", Scenes.AnimalScenes.Bear },
			{ "racooninmapscene", Scenes.AnimalScenes.Racoon },
			{ "hippoinmapscene", Scenes.AnimalScenes.Hippo },
			{ "elephantinmapscene", Scenes.AnimalScenes.Elephant },
			{ "monkeyinmapscene", Scenes.AnimalScenes.Monkey },
			{ "cowinmapscene", Scenes.AnimalScenes.Cow },
			{ "sheepinmapscene", Scenes.AnimalScenes.Sheep },
			{ "maptesters", Scenes.MapTesters.Build },
			{ "cinematic", Scenes.CinematicScenes.Build },
			{ "cinematictester", Scenes.CinematicScenes.Tester },
			{ "bearcinematic", () => Scenes.CinematicScenes.Animal(AnimalType.Bear) },
			{ "catcinematic", () => Scenes.CinematicScenes.Animal(AnimalType.Cat) },
			{ "cowcinematic", () => Scenes.CinematicScenes.Animal(AnimalType.Cow) },
			{ "dogcinematic", () => Scenes.CinematicScenes.Animal(AnimalType.Dog) },
			{ "elephantcinematic", () => Scenes.CinematicScenes.Animal(AnimalType.Elephant) },
			{ "hippocinematic", () => Scenes.CinematicScenes.Animal(AnimalType.Hippo) },
			{ "monkeycinematic", () => Scenes.CinematicScenes.Animal(AnimalType.Monkey) },
			{ "pigcinematic", () => Scenes.CinematicScenes.Animal(AnimalType.Pig) },
			{ "racooncinematic", () => Scenes.CinematicScenes.Animal(AnimalType.Racoon) },
			{ "sheepcinematic", () => Scenes.CinematicScenes.Animal(AnimalType.Sheep) },
		};

		/// <summary>
		/// Sorted because the dictionary's own enumeration order is unspecified, so the listed
		/// scenes come out in the same order on every run.
		/// </summary>
		public static IEnumerable<string> Names { get { return builders.Keys.OrderBy(n => n); } }

		/// Registers every scene builder with the engine (as the player's build list would).
		public static void RegisterAll()
		{
			// Player's constructor calls this after Engine.Reset, and Player.Start checks
			// Engine.HasScene first, so a scene name loads only if it was registered here.
			foreach (KeyValuePair<string, Action> b in builders) Engine.RegisterScene(b.Key, b.Value);
		}
	}
}
