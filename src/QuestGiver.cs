/*
 * Quest-giver marker: SetUPQGiver and Disable switch its object on and off, and a collider tagged
 * Player entering its trigger asks QuestGiversControll to show its panel.
 */
using UnityEngine;

public class QuestGiver : MonoBehaviour 
{
    public void SetUPQGiver()
    {
        gameObject.SetActive(true);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            TruToGiveMission();
        }
    }
    public void Disable()
    {
        gameObject.SetActive(false);
    }

    void TruToGiveMission()
    {
        QuestGiversControll.Instance.ShowPlane();
    }
}
