// Boots the game as its first scene does: the object kept across scenes, the project settings, the assets that
// scripts load by path, then the Title scene.
using System;
using System.Collections.Generic;
using UnityEngine;
using Daltavik.Advertisements;
using Daltavik.VideoRecording;

namespace Player
{
	public static partial class Game
	{
		public static void Boot()
		{
			Engine.Reset();
			Engine.RegisterScene("Title", TitleScene.Build);
			AddCard();
			AddStory();
			AddDebug();
			Engine.RegisterScene("Boot", BuildBoot);
			Engine.LoadScene("Boot");
			Engine.Step();
			Engine.LoadScene("Title");
			Engine.Run(0.5f);
		}

		// Scenes, prefabs and project settings of the other scenes, each in its own file.
		static partial void AddCard();
		static partial void AddStory();
		static partial void AddDebug();

		/// <summary>
		/// The object tagged GameDataManager that the game keeps across scenes.
		/// </summary>
		static void BuildBoot()
		{
			var boot = new GameObject("GameDataManager");
			boot.tag = "GameDataManager";
			boot.AddComponent<GameDataManager>();
			boot.AddComponent<TotalTimeStore>();
			var ads = boot.AddComponent<InterstitialAdvertisement>();
			ads.minShowQuitAdvertisementCount = 1;
			ads.maxShowQuitAdvertisementCount = 4;
			boot.AddComponent<VideoRecording>();
			boot.AddComponent<NetworkConnection>();
			var sound = boot.AddComponent<SoundManager>();
			sound.bgmClips = Clips(typeof(BGMData));
			sound.seClips = Clips(typeof(SoundManager.SEData));
			boot.AddComponent<DoTweenInitializer>();
			boot.AddComponent<AdvertisementsSettingsCheck>();
			boot.AddComponent<Daltavik.Services.Ranking.DaltavikRanking>();
		}

		/// <summary>
		/// Blank clips named after an enum's values, in the order of the values from 0.
		/// </summary>
		static List<AudioClip> Clips(Type e)
		{
			var list = new List<AudioClip>();
			foreach (var name in Enum.GetNames(e))
			{
				if (name != "None")
				{
					list.Add(new AudioClip(name));
				}
			}
			return list;
		}
	}
}
