/*
 * Runs the Game5 level with billy as its animal and checks the order of voices: the introduction
 * on a first visit, the shorter greeting on a later one, and the repeated request after a wrong
 * answer. Names maps each group and element index to its voice code, so the expected request
 * follows whatever object the seeded pick chose.
 */
using UnityEngine;
using Xunit;

public class Game5Tests {

	/// The Game5 level: the controller, the animal (billy) with its Animator, the voices; the boot's objects.
	static Game5Controller Level() {
		Game5Controller controller = null;
		Engine.Build(() => {
			Host.Boot();
			controller = new GameObject("Game5Controller").AddComponent<Game5Controller>();
			GameObject animal = new GameObject("billy");
			Engine.Child(animal, "model").AddComponent<Animator>();
			controller.animal = animal.AddComponent<Game5Animal>();
			controller.animal.type = EAnimals.billy;
			new GameObject("Game5Voices").AddComponent<Game5Voices>();
		});
		return controller;
	}

	/// The name of each element, by group (instruments, toys, fruits) and enum value.
	static readonly string[][] Names = {
		new[] { "21", "20", "19", "18", "22" }, new[] { "31", "30", "34", "32", "33" }, new[] { "64", "65", "68", "66", "67" } };

	[Fact]
	public void FirstVisitIntroducesTheSkyThenTheAnimalAsksForThePickedObject() {
		Host.Start();
		Random.Seed(3);
		Game5Controller controller = Level();
		Engine.Run(5);
		// Two introduction voices come first, then 28, then the code found at
		// Names[(int)typeOfObject][objectNumber].
		Assert.Equal(new[] { "[audio] en/94", "[audio] en/95", "[audio] en/28", "[audio] en/" + Names[(int)controller.typeOfObject][controller.objectNumber] }, Host.Lines("[audio] en/"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void LaterVisitSkipsTheIntroduction() {
		Host.Start();
		Level();
		Engine.Run(5);
		// Restart keeps what the first visit saved, and clearing the output leaves only the second
		// visit's lines to read.
		Engine.Restart();
		Engine.output.Clear();
		Level();
		Engine.Run(4);
		Assert.Equal("[audio] en/96", Host.Lines("[audio] en/")[0]);
		Assert.Equal("[audio] en/28", Host.Lines("[audio] en/")[1]);
	}

	[Fact]
	public void WrongAnswerRepeatsTheRequestForTheNewPick() {
		Host.Start();
		Game5Controller controller = Level();
		Engine.Run(5);
		controller.typeOfObject = ElementsGroup.toys;
		controller.objectNumber = (int)EToys.ball;
		// SetVariables is called after the pick is forced to the ball, so the repeated request
		// names the ball rather than the seeded pick.
		Game5Voices.instance.SetVariables();
		Engine.output.Clear();
		Game5Voices.instance.incorrectVoice();
		Engine.Run(4);
		Assert.Equal(new[] { "[audio] en/84", "[audio] en/28", "[audio] en/32" }, Host.Lines("[audio] en/"));
	}
}
