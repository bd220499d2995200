/*
 * Exercises localization lookups, fitting text to a text mesh, keyframe animations run by
 * CodeAnimationManager, and the king chat's typing, all on the test engine host. xUnit builds a
 * new instance for each test, so the constructor's NewProcess and Dispose's End bracket every
 * test. The expected values fit frames of 1/60 s. The hand tests read the shared mHandEnds counter
 * fed by CreateHand, and the king chat tests read the list that CreateKingChat fills from
 * FinishedTyping.
 */
using System;
using System.Collections.Generic;
using peldador.MedievalToyWars;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.tk2d;
using peldador.Utils;
using peldador.Utils.Animations;
using peldador.Utils.Text;
using peldador.Utils.Typing;
using UnityEngine;
using Xunit;
using static MedievalToyWars.Tests.TestGame;

namespace MedievalToyWars.Tests
{
	public class TextAnimationTests : IDisposable
	{
		public TextAnimationTests()
		{
			NewProcess();
		}

		public void Dispose()
		{
			End();
		}

		// ----- localization -----

		[Fact]
		public void TextsThatCallersFormatCarryTheirArgument()
		{
			string hat = LocalizationManager.GetText("HATS", "SAMURAI_HAT_NAME");
			string chapter = LocalizationManager.GetText("CAMPAIGNS", "CHAPTER_01_NAME");

			// Each formatted text must contain its argument, so a template with no placeholder
			// fails here even though string.Format itself succeeds.
			Assert.Contains(hat, string.Format(LocalizationManager.GetText("INTERFACE", "HAT_PURCHASE_CONFIRMATION_TEXT"), hat));
			Assert.Contains(hat, string.Format(LocalizationManager.GetText("INTERFACE", "CANNON_PURCHASE_CONFIRMATION_TEXT"), hat));
			Assert.Contains(chapter, string.Format(LocalizationManager.GetText("INTERFACE", "CAMPAIGN_PURCHASE_CONFIRMATION"), chapter));
		}

		[Fact]
		public void EveryTutorialHasATitleAndASpeech()
		{
			// Keys are built from each enum member's name, so a new Tutorials member needs both a
			// title entry and a speech entry in the KING session.
			foreach (Tutorials tutorial in Enum.GetValues(typeof(Tutorials)))
			{
				Assert.True(LocalizationManager.ContainsKey("KING", string.Format("TUTORIAL_{0}_TITLE", tutorial)), tutorial + " title");
				Assert.True(LocalizationManager.ContainsKey("KING", string.Format("TUTORIAL_{0}", tutorial)), tutorial + " speech");
			}
		}

		[Fact]
		public void ReviewTextsEndWhereTheRotationWrapsAndAMissingKeyStandsForItself()
		{
			Assert.True(LocalizationManager.ContainsKey("KING", "REVIEW_TEXT_3"));
			// Review keys stop at REVIEW_TEXT_3. An unknown session answers false instead of
			// failing.
			Assert.False(LocalizationManager.ContainsKey("KING", "REVIEW_TEXT_4"));
			Assert.False(LocalizationManager.ContainsKey("NO_SUCH_SESSION", "NO_TEXT"));
			Assert.Equal("NO_SUCH_KEY", LocalizationManager.GetText("INTERFACE", "NO_SUCH_KEY"));
		}

		// ----- text formatting -----

		[Fact]
		public void TemplatesOfOneMeshWrapAndShrinkTextsByTheirOwnNumberOfLines()
		{
			tk2dTextMesh mesh = new GameObject("Price").AddComponent<tk2dTextMesh>();
			// The expected scales are relative to this ten-character text.
			mesh.text = "0000000000";
			var container = new Tk2dTextMeshContainer(mesh);
			TextMeshFormatTemplate oneLine = TextMeshFormatter.GetTemplate(container);
			oneLine.NumberOfLines = 1;
			// Both templates come from one container but keep their own NumberOfLines.
			TextMeshFormatTemplate twoLines = TextMeshFormatter.GetTemplate(container);
			twoLines.NumberOfLines = 2;

			// On two lines the text breaks at the space. The longest line, CONNECTION, has ten
			// characters, so the scale stays 1.
			TextMeshFormatter.FormatTextMeshFollowingTemplate(container, "NO CONNECTION", twoLines);
			Assert.Equal("NO\nCONNECTION", mesh.text);
			Assert.Equal(1.0, mesh.scale.x, 4);

			// On one line all 13 characters must fit the ten-character width, hence 10/13 on both
			// axes, and maxChars must leave room for 13.
			TextMeshFormatter.FormatTextMeshFollowingTemplate(container, "NO CONNECTION", oneLine);
			Assert.Equal("NO CONNECTION", mesh.text);
			Assert.Equal(10.0 / 13.0, mesh.scale.x, 4);
			Assert.Equal(10.0 / 13.0, mesh.scale.y, 4);
			Assert.True(mesh.maxChars >= 13);
		}

		// ----- code animations -----

		int mHandEnds;

		/// <summary>
		/// A tutorial hand whose animation ends are counted in mHandEnds.
		/// </summary>
		TutorialHand CreateHand()
		{
			CodeAnimationManager.Initialize();
			TutorialHand hand = new GameObject("Hand").AddComponent<TutorialHand>();
			// Every end that a hand reports adds to mHandEnds, which the tests read as a running
			// total.
			hand.OnHandAnimationEnded += endedHand => mHandEnds++;
			return hand;
		}

		[Fact]
		public void TutorialHandFadesInAlongItsKeyframesAndReportsTheEnd()
		{
			TutorialHand hand = CreateHand();
			tk2dBaseSprite sprite = hand.GetComponent<tk2dBaseSprite>();

			// The fade starts at alpha 0. Six frames are 0.1 s, half of 0.2 s, so alpha is 0.5.
			// Thirteen frames in all pass 0.2 s, so alpha is 1 and the end is reported once, with
			// no more reports later.
			hand.SetFadingInAnimation(0.2f);
			Assert.Equal(0.0, sprite.color.a, 4);

			EngineHost.RunFrames(6);
			Assert.Equal(0.5, sprite.color.a, 3);
			Assert.Equal(0, mHandEnds);

			EngineHost.RunFrames(7);
			Assert.Equal(1.0, sprite.color.a, 4);
			Assert.Equal(1, mHandEnds);

			EngineHost.RunFrames(30);
			Assert.Equal(1, mHandEnds);
		}

		[Fact]
		public void ALoopingAnimationStartsOverAndNeverEnds()
		{
			TutorialHand hand = CreateHand();
			tk2dBaseSprite sprite = hand.GetComponent<tk2dBaseSprite>();

			// Alpha 0 until 0.3 s, up to 1 at 0.8 s, 1 until 1.1 s, down to 0 at 1.6 s, then again.
			hand.SetIndicatingAnimation(0.3f, 0.5f);
			// 33 frames are 0.55 s, midway from 0.3 to 0.8, so alpha is 0.5. 63 frames are 1.05 s,
			// inside the hold. 129 frames are 2.15 s, which is 0.55 s into the second 1.6 s cycle.
			EngineHost.RunFrames(33);
			Assert.Equal(0.5, sprite.color.a, 2);
			EngineHost.RunFrames(30);
			Assert.Equal(1.0, sprite.color.a, 4);
			EngineHost.RunFrames(66);
			Assert.Equal(0.5, sprite.color.a, 2);
			Assert.Equal(0, mHandEnds);
		}

		[Fact]
		public void APausedAnimationHoldsAndAStoppedOneNeverEnds()
		{
			CodeAnimationManager.Initialize();
			var box = new GameObject("Box");
			box.transform.localPosition = new Vector3(0f, 0f, 5f);
			// Only X and Y follow the keyframes at 0.2 s and 0.4 s, starting from zero, so Z keeps
			// 5. After 6 frames (0.1 s) the box is halfway to (1, 2).
			var drop = new GameobjectLocalPositionAnimation(new[] { 0.2f, 0.4f }, new ValueType[] { new Vector3(1f, 2f, 0f), new Vector3(3f, 2f, 0f) }, Vector3.zero, false, Coordinate3D.X | Coordinate3D.Y);
			var ended = new List<AbstractCodeAnimation>();
			drop.AnimationEnded += (sender, e) => ended.Add(e.Animation);

			CodeAnimationManager.Instance.ActivateAnimation(drop, box);
			EngineHost.RunFrames(6);
			Assert.Equal(0.5, box.transform.localPosition.x, 3);
			Assert.Equal(1.0, box.transform.localPosition.y, 3);
			Assert.Equal(5.0, box.transform.localPosition.z, 4);

			// While paused, 30 frames add no play time. Twelve more frames after resuming make 0.3
			// s, midway from x 1 to x 3.
			CodeAnimationManager.Instance.PauseAnimation(drop);
			EngineHost.RunFrames(30);
			Assert.Equal(0.5, box.transform.localPosition.x, 3);

			CodeAnimationManager.Instance.ResumeAnimation(drop);
			EngineHost.RunFrames(12);
			Assert.Equal(2.0, box.transform.localPosition.x, 3);
			Assert.Empty(ended);
			// Seven more frames pass 0.4 s, so the last keyframe is held and AnimationEnded fires
			// once.
			EngineHost.RunFrames(7);
			Assert.Equal(3.0, box.transform.localPosition.x, 4);
			Assert.Equal(new AbstractCodeAnimation[] { drop }, ended);

			CodeAnimationManager.Instance.ActivateAnimation(drop, box);
			EngineHost.RunFrames(3);
			// When stopped 3 frames into a second run, the animation raises no further end, so the
			// list keeps one entry.
			CodeAnimationManager.Instance.StopAndRemoveAnimation(drop);
			EngineHost.RunFrames(60);
			Assert.Single(ended);
		}

		// ----- the king chat -----

		/// <summary>
		/// A king chat set to type "Hello there", each end of its typing added to ends.
		/// </summary>
		static KingChat CreateKingChat(List<bool> ends)
		{
			// Prefab placeholders leave plain GameObject fields empty: the OK button is given here.
			KingChat template = Resources.Load<KingChat>("Prefabs/Interface/KingChat");
			// These fields are set on the loaded template before KingChat.Create is called.
			SetField(template, "_okButton", new GameObject("OkButton"));
			SetField(template, "_touchableAreasToCancel", new GameObject[0]);
			KingChat chat = KingChat.Create();
			// The tests expect true when typing runs to the end and false after CancelChat.
			GetField<TypingBehaviour>(chat, "_typingBehaviour").FinishedTyping += ends.Add;
			chat.Initialize(null, KingChatMode.TypingMachine, "Hello there", false, null);
			return chat;
		}

		[Fact]
		public void KingChatTypesItsMessageOutAndReportsTheEnd()
		{
			var ends = new List<bool>();
			KingChat chat = CreateKingChat(ends);
			tk2dTextMesh textMesh = GetField<tk2dTextMesh>(chat, "_textMesh");
			Assert.Equal("", textMesh.text);

			chat.StartSaying();
			EngineHost.Frame();
			Assert.True(chat.IsTyping);
			Assert.Equal("H", textMesh.text);

			// One second covers all 11 characters.
			EngineHost.RunSeconds(1f);
			Assert.False(chat.IsTyping);
			Assert.Equal("Hello there", textMesh.text);
			Assert.Equal(new[] { true }, ends);
		}

		[Fact]
		public void CancellingTheKingChatWritesTheWholeMessageAtOnce()
		{
			var ends = new List<bool>();
			KingChat chat = CreateKingChat(ends);
			tk2dTextMesh textMesh = GetField<tk2dTextMesh>(chat, "_textMesh");
			chat.StartSaying();
			EngineHost.RunFrames(2);

			// Cancelling after two frames writes the rest at once, and later seconds add nothing.
			chat.CancelChat();

			Assert.False(chat.IsTyping);
			Assert.Equal("Hello there", textMesh.text);
			EngineHost.RunSeconds(1f);
			Assert.Equal("Hello there", textMesh.text);
			Assert.Equal(new[] { false }, ends);
		}
	}
}
