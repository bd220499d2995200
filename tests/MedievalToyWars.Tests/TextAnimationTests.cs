using System;
using System.Collections.Generic;
using System.Reflection;
using peldador.MedievalToyWars;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.MedievalToyWars.Views;
using peldador.tk2d;
using peldador.Utils;
using peldador.Utils.Animations;
using peldador.Utils.Text;
using peldador.Utils.Typing;
using UnityEngine;
using Xunit;

namespace MedievalToyWars.Tests
{
	public class TextAnimationTests
	{
		static FieldInfo Field(object target, string name)
		{
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (field != null)
					return field;
			}
			throw new MissingFieldException(target.GetType().Name, name);
		}

		static void SetField(object target, string name, object value)
		{
			Field(target, name).SetValue(target, value);
		}

		static T GetField<T>(object target, string name)
		{
			return (T)Field(target, name).GetValue(target);
		}

		// ----- localization -----

		[Fact]
		public void CreditsViewWritesTheLocalizedLanguageNamesIntoItsLines()
		{
			EngineHost.Reset();
			var viewObject = new GameObject("CreditsView");
			viewObject.SetActive(false);
			CreditsView view = viewObject.AddComponent<CreditsView>();
			tk2dTextMesh line1 = new GameObject("Line1").AddComponent<tk2dTextMesh>();
			tk2dTextMesh line2 = new GameObject("Line2").AddComponent<tk2dTextMesh>();
			SetField(view, "_closeButton", new GameObject("CloseButton"));
			SetField(view, "_languageLine1", line1);
			SetField(view, "_languageLine2", line2);

			viewObject.SetActive(true);

			Assert.Equal("French: Anne Fontaine - Spanish: Pablo Rivera", line1.text);
			Assert.Equal("German: Jonas Becker - Italian: Luca Ferri", line2.text);
		}

		[Fact]
		public void TextsThatCallersFormatCarryTheirArgument()
		{
			EngineHost.Reset();
			string hat = LocalizationManager.GetText("HATS", "SAMURAI_HAT_NAME");
			string chapter = LocalizationManager.GetText("CAMPAIGNS", "CHAPTER_01_NAME");

			Assert.Contains(hat, string.Format(LocalizationManager.GetText("INTERFACE", "HAT_PURCHASE_CONFIRMATION_TEXT"), hat));
			Assert.Contains(hat, string.Format(LocalizationManager.GetText("INTERFACE", "CANNON_PURCHASE_CONFIRMATION_TEXT"), hat));
			Assert.Contains(chapter, string.Format(LocalizationManager.GetText("INTERFACE", "CAMPAIGN_PURCHASE_CONFIRMATION"), chapter));
		}

		[Fact]
		public void EveryTutorialHasATitleAndASpeech()
		{
			EngineHost.Reset();
			foreach (Tutorials tutorial in Enum.GetValues(typeof(Tutorials)))
			{
				Assert.True(LocalizationManager.ContainsKey("KING", string.Format("TUTORIAL_{0}_TITLE", tutorial)), tutorial + " title");
				Assert.True(LocalizationManager.ContainsKey("KING", string.Format("TUTORIAL_{0}", tutorial)), tutorial + " speech");
			}
		}

		[Fact]
		public void ReviewTextsEndWhereTheRotationWrapsAndAMissingKeyStandsForItself()
		{
			EngineHost.Reset();
			Assert.True(LocalizationManager.ContainsKey("KING", "REVIEW_TEXT_3"));
			Assert.False(LocalizationManager.ContainsKey("KING", "REVIEW_TEXT_4"));
			Assert.False(LocalizationManager.ContainsKey("NO_SUCH_SESSION", "NO_TEXT"));
			Assert.Equal("NO_SUCH_KEY", LocalizationManager.GetText("INTERFACE", "NO_SUCH_KEY"));
		}

		// ----- text formatting -----

		[Fact]
		public void TemplatesOfOneMeshWrapAndShrinkTextsByTheirOwnNumberOfLines()
		{
			EngineHost.Reset();
			tk2dTextMesh mesh = new GameObject("Price").AddComponent<tk2dTextMesh>();
			mesh.text = "0000000000";
			var container = new Tk2dTextMeshContainer(mesh);
			TextMeshFormatTemplate oneLine = TextMeshFormatter.GetTemplate(container);
			oneLine.NumberOfLines = 1;
			TextMeshFormatTemplate twoLines = TextMeshFormatter.GetTemplate(container);
			twoLines.NumberOfLines = 2;

			TextMeshFormatter.FormatTextMeshFollowingTemplate(container, "NO CONNECTION", twoLines);
			Assert.Equal("NO\nCONNECTION", mesh.text);
			Assert.Equal(1.0, mesh.scale.x, 4);

			TextMeshFormatter.FormatTextMeshFollowingTemplate(container, "NO CONNECTION", oneLine);
			Assert.Equal("NO CONNECTION", mesh.text);
			Assert.Equal(10.0 / 13.0, mesh.scale.x, 4);
			Assert.Equal(10.0 / 13.0, mesh.scale.y, 4);
			Assert.True(mesh.maxChars >= 13);
		}

		// ----- code animations -----

		[Fact]
		public void TutorialHandFadesInAlongItsKeyframesAndReportsTheEnd()
		{
			EngineHost.Reset();
			CodeAnimationManager.Initialize();
			TutorialHand hand = new GameObject("Hand").AddComponent<TutorialHand>();
			tk2dBaseSprite sprite = hand.GetComponent<tk2dBaseSprite>();
			int ends = 0;
			hand.OnHandAnimationEnded += endedHand => ends++;

			hand.SetFadingInAnimation(0.2f);
			Assert.Equal(0.0, sprite.color.a, 4);

			EngineHost.RunFrames(6);
			Assert.Equal(0.5, sprite.color.a, 3);
			Assert.Equal(0, ends);

			EngineHost.RunFrames(7);
			Assert.Equal(1.0, sprite.color.a, 4);
			Assert.Equal(1, ends);

			EngineHost.RunFrames(30);
			Assert.Equal(1, ends);
		}

		[Fact]
		public void ALoopingAnimationStartsOverAndNeverEnds()
		{
			EngineHost.Reset();
			CodeAnimationManager.Initialize();
			TutorialHand hand = new GameObject("Hand").AddComponent<TutorialHand>();
			tk2dBaseSprite sprite = hand.GetComponent<tk2dBaseSprite>();
			int ends = 0;
			hand.OnHandAnimationEnded += endedHand => ends++;

			// Alpha 0 until 0.3 s, up to 1 at 0.8 s, 1 until 1.1 s, down to 0 at 1.6 s, then again.
			hand.SetIndicatingAnimation(0.3f, 0.5f);
			EngineHost.RunFrames(33);
			Assert.Equal(0.5, sprite.color.a, 2);
			EngineHost.RunFrames(30);
			Assert.Equal(1.0, sprite.color.a, 4);
			EngineHost.RunFrames(66);
			Assert.Equal(0.5, sprite.color.a, 2);
			Assert.Equal(0, ends);
		}

		[Fact]
		public void APausedAnimationHoldsAndAStoppedOneNeverEnds()
		{
			EngineHost.Reset();
			CodeAnimationManager.Initialize();
			var box = new GameObject("Box");
			box.transform.localPosition = new Vector3(0f, 0f, 5f);
			var drop = new GameobjectLocalPositionAnimation(new[] { 0.2f, 0.4f }, new ValueType[] { new Vector3(1f, 2f, 0f), new Vector3(3f, 2f, 0f) }, Vector3.zero, false, Coordinate3D.X | Coordinate3D.Y);
			var ended = new List<AbstractCodeAnimation>();
			drop.AnimationEnded += (sender, e) => ended.Add(e.Animation);

			CodeAnimationManager.Instance.ActivateAnimation(drop, box);
			EngineHost.RunFrames(6);
			Assert.Equal(0.5, box.transform.localPosition.x, 3);
			Assert.Equal(1.0, box.transform.localPosition.y, 3);
			Assert.Equal(5.0, box.transform.localPosition.z, 4);

			CodeAnimationManager.Instance.PauseAnimation(drop);
			EngineHost.RunFrames(30);
			Assert.Equal(0.5, box.transform.localPosition.x, 3);

			CodeAnimationManager.Instance.ResumeAnimation(drop);
			EngineHost.RunFrames(12);
			Assert.Equal(2.0, box.transform.localPosition.x, 3);
			Assert.Empty(ended);
			EngineHost.RunFrames(7);
			Assert.Equal(3.0, box.transform.localPosition.x, 4);
			Assert.Equal(new AbstractCodeAnimation[] { drop }, ended);

			CodeAnimationManager.Instance.ActivateAnimation(drop, box);
			EngineHost.RunFrames(3);
			CodeAnimationManager.Instance.StopAndRemoveAnimation(drop);
			EngineHost.RunFrames(60);
			Assert.Single(ended);
		}

		// ----- the king chat -----

		static KingChat CreateKingChat()
		{
			// Prefab placeholders leave plain GameObject fields empty: the OK button is given here.
			KingChat template = Resources.Load<KingChat>("Prefabs/Interface/KingChat");
			SetField(template, "_okButton", new GameObject("OkButton"));
			SetField(template, "_touchableAreasToCancel", new GameObject[0]);
			return KingChat.Create();
		}

		[Fact]
		public void KingChatTypesItsMessageOutAndReportsTheEnd()
		{
			EngineHost.Reset();
			KingChat chat = CreateKingChat();
			tk2dTextMesh textMesh = GetField<tk2dTextMesh>(chat, "_textMesh");
			var ends = new List<bool>();
			GetField<TypingBehaviour>(chat, "_typingBehaviour").FinishedTyping += ends.Add;

			chat.Initialize(null, KingChatMode.TypingMachine, "Hello there", false, null);
			Assert.Equal("", textMesh.text);

			chat.StartSaying();
			EngineHost.Frame();
			Assert.True(chat.IsTyping);
			Assert.Equal("H", textMesh.text);

			EngineHost.RunSeconds(1f);
			Assert.False(chat.IsTyping);
			Assert.Equal("Hello there", textMesh.text);
			Assert.Equal(new[] { true }, ends);
		}

		[Fact]
		public void CancellingTheKingChatWritesTheWholeMessageAtOnce()
		{
			EngineHost.Reset();
			KingChat chat = CreateKingChat();
			tk2dTextMesh textMesh = GetField<tk2dTextMesh>(chat, "_textMesh");
			var ends = new List<bool>();
			GetField<TypingBehaviour>(chat, "_typingBehaviour").FinishedTyping += ends.Add;
			chat.Initialize(null, KingChatMode.TypingMachine, "Hello there", false, null);
			chat.StartSaying();
			EngineHost.RunFrames(2);

			chat.CancelChat();

			Assert.False(chat.IsTyping);
			Assert.Equal("Hello there", textMesh.text);
			EngineHost.RunSeconds(1f);
			Assert.Equal("Hello there", textMesh.text);
			Assert.Equal(new[] { false }, ends);
		}
	}
}
