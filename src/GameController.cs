/*
 * Sets up and runs one four-car race, then shows its results screen. Start enables the chosen
 * player car, picks a track layout, spawns three opponents, sums the lap length and starts two
 * coroutines: a countdown and StartRace. After four seconds StartRace releases every car and
 * starts TestPosition, which re-ranks the cars once a second through chkLap and fills pos and
 * posText. GameOver reads that ranking, awards earnings and fills the results panel. The w8 and
 * gameOverAnime coroutines then hide the race view and reveal the panel row by row.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Static, so it survives a scene reload; with restartFlag set, Start reuses it to replay the
    /// same track.
    /// </summary>
    public static int levelNumb;
    public static bool restartFlag = false;
    public Transform[] enemyVehical;
    Transform playerPosition;
    public Transform track, startPos, map, timestart, gameOver;
    Transform player;

    /// <summary>
    /// The three spawned opponent cars, in spawn-point order; StartRace, chkLap and the speed setup
    /// all index into it.
    /// </summary>
    Transform[] tempInstances = new Transform[3];
    int tempRand;
    Transform temptrack, tempstart, tempmap;
    public Text posText;
    public Button nitro, reset;
    [HideInInspector]
    public string[] pos = new string[4];
    [HideInInspector]
    public List<Transform> position = new List<Transform>();

    private List<int> randomlist = new List<int>();
    public float totalDistance;
    public Text raceText;
    private Transform tempHolder;
    private int activeVI;

    // Use this for initialization
    void Start()
    {
        // The holder's children are the player car models; only one of them is kept active.
        tempHolder = GameObject.FindGameObjectWithTag("Vehicals").transform;
        // Only the car chosen in the garage, saved as "selectedcar", is left active.
        for (int i = 0; i < tempHolder.childCount; i++)
            tempHolder.GetChild(i).gameObject.SetActive(i == PlayerPrefs.GetInt("selectedcar"));
        // Finds the first active child. If the saved index matches no child, none is active and
        // activeVI stays 0.
        for (int i = 0; i < tempHolder.childCount; i++)
        {
            if (tempHolder.GetChild(i).gameObject.activeInHierarchy)
            {
                activeVI = i;
                break;
            }
        }
        // The whole holder is moved to the spawn point, not just the active car.
        playerPosition = tempHolder;
        player = tempHolder.GetChild(activeVI);


        // Earnings for this race start at zero. GameOver adds the placing bonus and then folds the
        // total into TotalEarning.
        PlayerPrefs.SetInt("gameEarning", 0);
        if (restartFlag)
        {
            tempRand = levelNumb;
        }
        else
        {
            // The integer overload excludes the upper bound, so this picks a level from 0 to 4.
            // The track, startPos and map parents each need at least five children in the same
            // order.
            tempRand = UnityEngine.Random.Range(0, 5);
            levelNumb = tempRand;
        }

        temptrack = track.GetChild(tempRand);
        temptrack.gameObject.SetActive(true);
        tempstart = startPos.GetChild(tempRand);
        // Each start group holds three opponent spawn points at children 0 to 2 and the player
        // spawn at child 3.
        Transform sp1 = tempstart.GetChild(0);
        Transform sp2 = tempstart.GetChild(1);
        Transform sp3 = tempstart.GetChild(2);
        playerPosition.position = tempstart.GetChild(3).position;
        playerPosition.rotation = tempstart.GetChild(3).rotation;
        tempmap = map.GetChild(tempRand);
        tempmap.gameObject.SetActive(true);
        tempInstances[0] = Instantiate(enemyVehical[0], sp1.position, sp1.rotation) as Transform;
        tempInstances[0].gameObject.SetActive(true);
        tempInstances[1] = Instantiate(enemyVehical[1], sp2.position, sp2.rotation) as Transform;
        tempInstances[1].gameObject.SetActive(true);
        tempInstances[2] = Instantiate(enemyVehical[2], sp3.position, sp3.rotation) as Transform;
        tempInstances[2].gameObject.SetActive(true);
        StartCoroutine(raceFont());
        StartCoroutine(StartRace());

        for (int i = 0; i < temptrack.childCount; i++)
        {
            if (i == temptrack.childCount - 1)
            {
                totalDistance += Vector3.Distance(temptrack.GetChild(i).position, temptrack.GetChild(0).position);
            }
            else
                totalDistance += Vector3.Distance(temptrack.GetChild(i).position, temptrack.GetChild(i + 1).position);
        }
        totalDistance *= 10f;

        // Each case hands out the same three speed and stopW8 pairs (21/3, 19/4, 16/5) in a
        // different order, so each opponent gets a different pair in every race.
        int r = UnityEngine.Random.Range(0, 3);
        switch (r)
        {
            case 0:
                tempInstances[0].GetComponent<Waypoints>().speed = 21f;
                tempInstances[0].GetComponent<Waypoints>().stopW8 = 3f;
                tempInstances[1].GetComponent<Waypoints>().speed = 19f;
                tempInstances[1].GetComponent<Waypoints>().stopW8 = 4f;
                tempInstances[2].GetComponent<Waypoints>().speed = 16f;
                tempInstances[2].GetComponent<Waypoints>().stopW8 = 5f;
                break;
            case 1:
                tempInstances[0].GetComponent<Waypoints>().speed = 16f;
                tempInstances[0].GetComponent<Waypoints>().stopW8 = 5f;
                tempInstances[1].GetComponent<Waypoints>().speed = 21f;
                tempInstances[1].GetComponent<Waypoints>().stopW8 = 3f;
                tempInstances[2].GetComponent<Waypoints>().speed = 19f;
                tempInstances[2].GetComponent<Waypoints>().stopW8 = 4f;
                break;
            case 2:
                tempInstances[0].GetComponent<Waypoints>().speed = 19f;
                tempInstances[0].GetComponent<Waypoints>().stopW8 = 4f;
                tempInstances[1].GetComponent<Waypoints>().speed = 16f;
                tempInstances[1].GetComponent<Waypoints>().stopW8 = 5f;
                tempInstances[2].GetComponent<Waypoints>().speed = 21f;
                tempInstances[2].GetComponent<Waypoints>().stopW8 = 3f;
                break;
        }

    }

    /// <summary>
    /// Expects pos to hold the final ranking and min and sec to be the player's finishing time. The
    /// panel uses three children per row: name at 1, 4, 7 and 10 and time at 2, 5, 8 and 11.
    /// </summary>
    public void GameOver(int min, int sec)
    {
        #region gameover time manipulate

        gameOver.GetChild(1).GetComponent<Text>().text = pos[0];
        gameOver.GetChild(4).GetComponent<Text>().text = pos[1];
        gameOver.GetChild(7).GetComponent<Text>().text = pos[2];
        gameOver.GetChild(10).GetComponent<Text>().text = pos[3];

        // Only the player's time is measured. The other rows show fixed minute offsets and seconds
        // around it. For example, a win in 2:07 shows 3:25, 3:38 and 4:53 below it.
        if (pos[0] == "Player")
        {
            // Placing bonuses are 5000, 2500 and 1000 for first to third; fourth place adds
            // nothing.
            PlayerPrefs.SetInt("gameEarning", PlayerPrefs.GetInt("gameEarning") + 5000);
            gameOver.GetChild(2).GetComponent<Text>().text = min.ToString() + ":" + sec.ToString("00");
            gameOver.GetChild(1).GetComponent<Text>().color = new Color32(255, 142, 0, 255);

            gameOver.GetChild(5).GetComponent<Text>().text = (min + 1).ToString() + ":25";
            gameOver.GetChild(8).GetComponent<Text>().text = (min + 1).ToString() + ":38";
            gameOver.GetChild(11).GetComponent<Text>().text = (min + 2).ToString() + ":53";
        }
        else if (pos[1] == "Player")
        {
            PlayerPrefs.SetInt("gameEarning", PlayerPrefs.GetInt("gameEarning") + 2500);
            gameOver.GetChild(2).GetComponent<Text>().text = (min - 1).ToString() + ":10";
            gameOver.GetChild(5).GetComponent<Text>().text = min.ToString() + ":" + sec.ToString("00");
            gameOver.GetChild(4).GetComponent<Text>().color = new Color32(255, 142, 0, 255);

            gameOver.GetChild(8).GetComponent<Text>().text = (min + 1).ToString() + ":16";
            gameOver.GetChild(11).GetComponent<Text>().text = (min + 2).ToString() + ":42";
        }
        else if (pos[2] == "Player")
        {
            PlayerPrefs.SetInt("gameEarning", PlayerPrefs.GetInt("gameEarning") + 1000);
            gameOver.GetChild(2).GetComponent<Text>().text = (min - 2).ToString() + ":22";
            gameOver.GetChild(5).GetComponent<Text>().text = (min - 1).ToString() + ":36";
            gameOver.GetChild(8).GetComponent<Text>().text = min.ToString() + ":" + sec.ToString("00");
            gameOver.GetChild(7).GetComponent<Text>().color = new Color32(255, 142, 0, 255);

            gameOver.GetChild(11).GetComponent<Text>().text = (min + 1).ToString() + ":27";
        }
        else if (pos[3] == "Player")
        {
            gameOver.GetChild(2).GetComponent<Text>().text = (min - 2).ToString() + ":41";
            gameOver.GetChild(5).GetComponent<Text>().text = (min - 1).ToString() + ":06";
            gameOver.GetChild(8).GetComponent<Text>().text = (min - 1).ToString() + ":18";
            gameOver.GetChild(11).GetComponent<Text>().text = min.ToString() + ":" + sec.ToString("00");
            gameOver.GetChild(10).GetComponent<Text>().color = new Color32(255, 142, 0, 255);
        }
        #endregion
        // The coroutine runs only up to its first wait here, so the earnings label and
        // TotalEarning are updated at once, before the panel appears.
        StartCoroutine(w8());
        // The panel needs at least 16 children; child 15's first child shows this race's earnings.
        gameOver.GetChild(15).GetChild(0).GetComponent<Text>().text = "$" + PlayerPrefs.GetInt("gameEarning").ToString();
        PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") + PlayerPrefs.GetInt("gameEarning"));
    }

    IEnumerator w8()
    {
        // The finish stays in view for four seconds before the race objects are hidden.
        yield return new WaitForSeconds(4f);
        player.gameObject.SetActive(false);
        gameOver.root.transform.GetChild(11).gameObject.SetActive(false);
        GameObject.Find("MapCamera").SetActive(false);
        StartCoroutine(gameOverAnime());

        // Counts game overs and wraps back to 0 on the third.
        PlayerPrefs.SetInt("CBGameOver", PlayerPrefs.GetInt("CBGameOver") + 1);
        if (PlayerPrefs.GetInt("CBGameOver") == 3)
        {
            PlayerPrefs.SetInt("CBGameOver", 0);
        }
        else if (PlayerPrefs.GetInt("AdColony") == 1)
        {
        }
    }


    /// <summary>
    /// Shows the panel and then switches its children on three at a time, one row every half
    /// second. GetChild throws unless the child count is a multiple of three.
    /// </summary>
    IEnumerator gameOverAnime()
    {
        gameOver.gameObject.SetActive(true);
        for (int i = 0; i < gameOver.childCount; i += 3)
        {
            gameOver.GetChild(i).gameObject.SetActive(true);
            gameOver.GetChild(i + 1).gameObject.SetActive(true);
            gameOver.GetChild(i + 2).gameObject.SetActive(true);
            yield return new WaitForSeconds(0.5f);
        }
    }

    IEnumerator raceFont()
    {
        // Shows 3, 2, 1 and GO! one second apart, so the count ends as StartRace's four-second
        // wait finishes.
        for (int i = 3; i >= 0; i--)
        {
            if (i == 0)
            {
                raceText.text = "GO!";
            }
            else
                raceText.text = i.ToString();
            yield return new WaitForSeconds(1);
        }

    }


    /// <summary>
    /// Cars stay kinematic with Waypoints off until here, so nothing moves during the countdown.
    /// </summary>
    IEnumerator StartRace()
    {
        yield return new WaitForSeconds(4f);
        raceText.gameObject.SetActive(false);
        nitro.gameObject.SetActive(true);
        reset.gameObject.SetActive(true);

        tempInstances[0].GetComponent<Waypoints>().target = temptrack;
        tempInstances[0].GetComponent<Waypoints>().enabled = true;
        tempInstances[0].GetComponent<Rigidbody>().isKinematic = false;
        // These names are what pos holds and what GameOver and TestPosition compare, so the
        // player's name must stay exactly "Player".
        tempInstances[0].transform.name = "Louis";

        tempInstances[1].GetComponent<Waypoints>().target = temptrack;
        tempInstances[1].GetComponent<Waypoints>().enabled = true;
        tempInstances[1].GetComponent<Rigidbody>().isKinematic = false;
        tempInstances[1].transform.name = "Hardy";

        tempInstances[2].GetComponent<Waypoints>().target = temptrack;
        tempInstances[2].GetComponent<Waypoints>().enabled = true;
        tempInstances[2].GetComponent<Rigidbody>().isKinematic = false;
        tempInstances[2].transform.name = "Jason";

        // Looks the player up again by tag rather than reusing the car chosen in Start.
        player = GameObject.FindGameObjectWithTag("Player").transform;
        player.GetComponent<Waypoints>().target = temptrack;
        player.GetComponent<Waypoints>().enabled = true;
        player.GetComponent<Rigidbody>().isKinematic = false;
        player.transform.name = "Player";

        // Starts the race clock only once the cars are released.
        timestart.GetComponent<timer>().enabled = true;
        StartCoroutine(TestPosition());
    }

    /// <summary>
    /// Sorts the list in place with an adjacent-swap bubble sort, in ascending order of
    /// distanceTravelCar, and returns the same list.
    /// </summary>
    public List<Transform> bubblesort(List<Transform> a)
    {

        for (int i = 1; i <= a.Count; i++)
        {
            for (int j = 0; j < a.Count - i; j++)
            {
                if (a[j].GetComponent<Waypoints>().distanceTravelCar() > a[j + 1].GetComponent<Waypoints>().distanceTravelCar())
                {
                    Transform temp = a[j];
                    a[j] = a[j + 1];
                    a[j + 1] = temp;
                }
            }

        }

        return a;
    }

    /// <summary>
    /// Same ranking cycle as TestPosition, but ordered by bubblesort rather than chkLap.
    /// </summary>
    IEnumerator Positioning()
    {
        yield return new WaitForSeconds(1f);
        position.Add(tempInstances[0]);
        position.Add(tempInstances[1]);
        position.Add(tempInstances[2]);
        position.Add(player);
        position = bubblesort(position);
        pos[0] = position[0].name;
        pos[1] = position[1].name;
        pos[2] = position[2].name;
        pos[3] = position[3].name;
        for (int i = 0; i < pos.Length; i++)
        {
            // Gives the player's place out of four; for example, index 1 gives "2/4".
            if (pos[i] == "Player" || pos[i] == "Player1")
            {
                posText.text = (i + 1).ToString() + "/4";
            }
        }
        position.Clear();
        // Starts a fresh copy of itself, so ranking repeats every second until the object is
        // destroyed.
        StartCoroutine(Positioning());
    }

    /// <summary>
    /// Runs every second after the race starts. It ranks the four cars with chkLap, copies their
    /// names into pos and shows the player's place. It then clears the list and starts itself
    /// again.
    /// </summary>
    IEnumerator TestPosition()
    {
        yield return new WaitForSeconds(1f);
        position.Add(tempInstances[0]);
        position.Add(tempInstances[1]);
        position.Add(tempInstances[2]);
        position.Add(player);

        position = chkLap(position);

        pos[0] = position[0].name;
        pos[1] = position[1].name;
        pos[2] = position[2].name;
        pos[3] = position[3].name;

        for (int i = 0; i < pos.Length; i++)
        {
            if (pos[i] == "Player" || pos[i] == "Player1")
            {
                posText.text = (i + 1).ToString() + "/4";
            }
        }

        position.Clear();
        StartCoroutine(TestPosition());
    }

    /// <summary>
    /// Bubble-sorts in place so the leader comes first. Cars are ordered by more laps covered, then
    /// by a higher waypoint index on the same lap, then by a shorter distance to the next waypoint.
    /// It swaps only on a strict difference, so fully tied cars keep their order.
    /// </summary>
    public List<Transform> chkLap(List<Transform> a)
    {

        for (int i = 1; i <= a.Count; i++)
        {
            for (int j = 0; j < a.Count - i; j++)
            {
                // For example, a car on lap 2 moves ahead of one on lap 1 regardless of waypoint.
                if (a[j].GetComponent<Waypoints>().lapcoverd < a[j + 1].GetComponent<Waypoints>().lapcoverd)
                {
                    Transform temp = a[j];
                    a[j] = a[j + 1];
                    a[j + 1] = temp;
                }
                else if (a[j].GetComponent<Waypoints>().lapcoverd == a[j + 1].GetComponent<Waypoints>().lapcoverd)
                {
                    if (a[j].GetComponent<Waypoints>().waypoint < a[j + 1].GetComponent<Waypoints>().waypoint)
                    {
                        Transform temp = a[j];
                        a[j] = a[j + 1];
                        a[j + 1] = temp;
                    }
                    else if (a[j].GetComponent<Waypoints>().waypoint == a[j + 1].GetComponent<Waypoints>().waypoint && a[j].GetComponent<Waypoints>().DistanceFromNextWayPoint() > a[j + 1].GetComponent<Waypoints>().DistanceFromNextWayPoint())
                    {
                        Transform temp = a[j];
                        a[j] = a[j + 1];
                        a[j + 1] = temp;
                    }

                }
            }

        }
        return a;
    }






}
