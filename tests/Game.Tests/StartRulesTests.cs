using System.Collections;
using System.Collections.Generic;
using Xunit;

// Rules the start rests on: the loading steps of a scene (StepController, SceneStateBase telling
// SceneManager its scene has loaded), and the encoding of every request and reply (DataTransmuter).
public class StartRulesTests
{
    [Fact]
    public void StepController_RunsStepsInOrder_EmptyStepFinishesAtOnce()
    {
        var log = new List<string>();
        var waiting = new Step { _CompleteStep = 1, EnterAction = () => log.Add("enter waiting") };
        var controller = new StepController();
        controller.AddStep(new Step { EnterAction = () => log.Add("enter empty"), UpdateAction = () => log.Add("update empty") });
        controller.AddStep(waiting);
        controller.StartStep();
        Assert.Equal(new[] { "enter empty" }, log);

        controller.Update();
        controller.Update();
        Assert.Equal(new[] { "enter empty", "update empty", "enter waiting" }, log);
        Assert.False(controller._IsComplete);

        waiting._CurrentStep++;
        controller.Update();
        Assert.True(controller._IsComplete);
        Assert.Equal(1f, controller._Progress);
    }

    class LoadingScene : SceneStateBase
    {
        public readonly Step Waiting = new Step { _CompleteStep = 1 };

        public override void InitSteps()
        {
            _stepController = new StepController();
            _stepController.AddStep(Waiting);
            _stepController.StartStep();
        }
    }

    [Fact]
    public void SceneState_TellsSceneManagerOnceWhenItsStepsAreDone()
    {
        // A fresh SceneManager, in no scene: data handed to the next scene waits for its load.
        SingletonGameObjectBase<SceneManager>.ReleaseInstance();
        SceneManager scenes = SingletonGameObjectBase<SceneManager>.Instance;
        const SceneManager.SceneThrowData key = SceneManager.SceneThrowData.ShowModePvpUI;
        var scene = new LoadingScene();
        scene.Enter();
        scenes.AddSceneThrowData(key, "for the next scene");

        scene.Update();
        Assert.Null(scenes.GetThrowData(key));

        scene.Waiting._CurrentStep++;
        scene.Update();
        Assert.Equal("for the next scene", scenes.GetThrowData(key));
        // Told once only: a second notice would have discarded the scene's data.
        scene.Update();
        Assert.Equal("for the next scene", scenes.GetThrowData(key));
    }

    [Fact]
    public void DataTransmuter_RoundTripsWithTheSettingKeys_OtherKeysReadNothing()
    {
        DataTransmuter.SetAKey(GameServer.ServerSettings.DefaultAKey);
        DataTransmuter.SetBKey(GameServer.ServerSettings.DefaultBKey);
        var message = new Dictionary<string, object>
        {
            ["cmd"] = 20001,
            ["data"] = new Dictionary<string, object> { ["character_name"] = "용사 Hero", ["char_item"] = new ArrayList { 1, "two" } },
        };
        string line = DataTransmuter.Encrypt(message);
        // Numbers come back in the smallest type that holds them: the game reads them with Convert.
        Dictionary<string, object> decoded = DataTransmuter.Decrypt(line);
        Assert.Equal(20001, System.Convert.ToInt32(decoded["cmd"]));
        var data = (Dictionary<string, object>)decoded["data"];
        Assert.Equal("용사 Hero", data["character_name"]);
        Assert.Equal("1,two", string.Join(",", ((ArrayList)data["char_item"]).ToArray()));

        DataTransmuter.SetBKey(GameServer.ServerSettings.DefaultAKey);
        Assert.Empty(DataTransmuter.Decrypt(line));
    }
}
