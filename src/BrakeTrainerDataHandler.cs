/*
 * Feeds normalized values from 0 to 1 into a GraphHandler line once per physics step. When
 * dataHandlerType is true, a window as wide as the graph slides one sample per step over
 * trainerData and wraps to the start. When false, each step appends one value and keeps only about
 * half the graph's points, so the line scrolls. With test set, Start first fills trainerData with
 * a clamped random walk and turns on play.
 */
using UnityEngine;
using System.Collections.Generic;

public class BrakeTrainerDataHandler : MonoBehaviour
{

    public List<float> trainerData = new List<float>();
    public List<float> shownData = new List<float>();
    public float randomTestNumberOfValues = 900;
    private float currentValue;
    public float testValueMaxDeviancePerRandom;
    private bool testDirection;
    /// <summary>
    /// The random walk changes direction after a random count from this minimum up to, but not
    /// including, the maximum, because the int overload of Random.Range excludes its upper bound.
    /// </summary>
    private int minStepsBetweenTestDirectionChanges = 5;
    private int maxStepsBetweenTestDirectionChanges = 120;
    private int stepsBetweenTestDirectionChanges;

    public bool test;
    public bool play;
    /// How the data is given (= dataHandlerType)
    ///
    /// true: Complete dataset is given (Steering tests or already recorded lap)
    /// false: Only the current data point is given (Brake tests or AR)
    public bool dataHandlerType;

    public int playIndex;
    private int playIndexOffset;
    public int graphIndex;

    public GraphHandler graphHandler;


    // Use this for initialization
    void Start()
    {
        if (test)
        {
            GenerateRandomTestData();
            play = true;

            if (!dataHandlerType)
            {
                // Prefills with zeros so the point-mode buffer starts at its full length; integer
                // division gives 149 for a maximum index of 299, matching the cap in
                // RunDataPlayer.
                for (int i = 0; i < (graphHandler.getMaxGraphIndex() / 2); i++)
                {
                    shownData.Add(0);
                }
            }
        }

    }

    void FixedUpdate()
    {

        if (play)
        {
            if (dataHandlerType)
            {
                RunData();

            }
            else
            {
                // In point mode this step's input is a near-flat random value between 0.49 and
                // 0.51.
                RunDataPlayer(Random.Range(0.49f, 0.51f));

            }
        }

    }


    public void PlaytrainerData()
    {
        playIndex = 0;
    }

    private void GenerateRandomTestData()
    {

        trainerData.Clear();

        currentValue = 0;
        stepsBetweenTestDirectionChanges = Random.Range(minStepsBetweenTestDirectionChanges, maxStepsBetweenTestDirectionChanges);

        for (int i = 0; i < randomTestNumberOfValues; i++)
        {
            if (testDirection)
            {
                currentValue += (Random.Range(0.0f, testValueMaxDeviancePerRandom));

            }
            else
            {
                currentValue += (Random.Range(0.0f, -testValueMaxDeviancePerRandom));
            }

            // Clamping keeps every sample normalized; for example 0.98 plus an upward step of 0.04
            // gives 1.02, which is cut to 1.
            if (currentValue < 0)
            {
                currentValue = 0;
            }
            else if (currentValue > 1)
            {
                currentValue = 1;
            }

            stepsBetweenTestDirectionChanges--;
            if (stepsBetweenTestDirectionChanges <= 0)
            {
                stepsBetweenTestDirectionChanges = Random.Range(minStepsBetweenTestDirectionChanges, maxStepsBetweenTestDirectionChanges);
                testDirection = !testDirection;
            }

            trainerData.Add(currentValue);

        }

    }


    private void RunData()
    {
        shownData.Clear();
        for (int i = 0; i <= graphHandler.getMaxGraphIndex(); i++)
        {
            shownData.Add(trainerData[i + playIndex]);
        }

        // With 900 samples and a maximum index of 299, the last start is 600, whose window reads
        // 600 to 899; the next step returns to 0. trainerData must hold at least maxIndex+1
        // samples or the copy above runs past its end.
        if (playIndex >= (trainerData.Count - 1 - graphHandler.getMaxGraphIndex()))
        {
            playIndex = 0;
        }
        else
        {
            playIndex += 1;
        }

        for (int i = 0; i < shownData.Count; i++)
        {
            graphHandler.SetGraphPositionFromNormalizedValue(i, shownData[i]);
        }

    }


    private void RunDataPlayer(float input)
    {
        shownData.Add(input);

        // Comparing against the unrounded half keeps the length equal to the integer half used for
        // the prefill in Start.
        if (shownData.Count > (graphHandler.getMaxGraphIndex() / 2.0f))
        {
            shownData.RemoveAt(0);
        }

        for (int i = 0; i < shownData.Count; i++)
        {
            graphHandler.SetGraphPositionFromNormalizedValue(i, shownData[i]);
        }
    }



}
