/*
 * Test buttons that raise the player level by one, add 10000 gold, move the object named Player
 * onto a village object found by its hierarchy path, or force the mission to complete.
 * GameObject.Find only finds active objects, so the named objects must exist and be active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestUI : MonoBehaviour 
{
    public void GetMaxLevel()
    {
        StaticData.PlayerLevel += 1;
    }

    public void GetGold()
    {
        StaticData.AddGold(10000);
    }

    public void GoToNorth()
    {
        Transform loc = GameObject.Find("Player").transform;
        loc.position = (GameObject.Find("Willages/North")).transform.position;
    }

    public void GoToEast()
    {
        Transform loc = GameObject.Find("Player").transform;
        loc.position = (GameObject.Find("Willages/East")).transform.position;
    }
    public void GoToSouth()
    {
        Transform loc = GameObject.Find("Player").transform;
        loc.position = (GameObject.Find("Willages/South")).transform.position;
    }

    public void Win()
    {
        MainConroller.Instance.task_controller.CompleteMission();
    }
}
