using UnityEngine;

/// <summary>
/// Recycles a fixed set of blocks ahead of the ball, awards per-block points and ends the power-up
/// over a wide block.
/// </summary>
public class BlocksController : MonoBehaviour {

    public GameObject[] blocks;
    public GameObject startCountDown;
    public GameObject ball ;
    public int blockScoreValue;

    public GameObject diamond;
    public GameObject fastForward;

    bool currentBlockCounted;
    int lastCountedBlock;
    float previousSpeed;

    // Use this for initialization
    void Start () {
        StaticGeneralController.blockScore = blockScoreValue;
        previousSpeed = StaticGeneralController.speed;

        //set random values in scale and position for every block after the first one
        for(int i=0; i<blocks.Length; i++)
        {
            // Block 0 keeps its scene placement as the starting platform, and every later block is
            // laid out from the one before it.
            if(i>0)
                RandomizeBlock(blocks[i]);
        }
	}
	
	void Update () {

        if (!StaticGeneralController.stopGame && !StaticGeneralController.touchToStart)
        {

            //randomize blocks scale and position if it's less to ball position
            for (int i = 0; i < blocks.Length; i++)
            {
                if (ball.transform.position.x > blocks[i].transform.position.x)
                {
                    Vector3 blockPoint = new Vector3(blocks[i].transform.position.x + blocks[i].transform.localScale.z / 2, blocks[i].transform.position.y, blocks[i].transform.position.z);
                    Vector3 ballPosition = new Vector3(ball.transform.position.x, blockPoint.y, blockPoint.z);

                    float distance = Vector3.Distance(ballPosition, blockPoint);

                    // A block whose far edge is more than 11 units behind the ball is moved ahead
                    // again.
                    if (distance > 11f)
                        RandomizeBlock(blocks[i]);
                }                
            }

            //verify if ball is near to the surface of a block
            for (int i = blocks.Length -1 ; i >= 0; i--)
            {
                Vector3 blockPoint = new Vector3(blocks[i].transform.position.x + blocks[i].transform.localScale.z / 2, blocks[i].transform.position.y , blocks[i].transform.position.z);
                Vector3 ballPosition = new Vector3(ball.transform.position.x, blockPoint.y , blockPoint.z);

                float distance = Vector3.Distance(ballPosition, blockPoint);
                // Within 1 unit of a block's far edge, the block is scored once; the loop stops at
                // the first match from the end.
                if (distance < 1f)
                {
                    //add score if this block had not been counted
                    if (StaticGeneralController.startCountingScore && lastCountedBlock!= i)
                    {
                        StaticGeneralController.score += blockScoreValue * StaticGeneralController.scoreMultiplier;
                        // The last character of the block name is used as its index, so names must
                        // end in a single digit that matches the array position.
                        lastCountedBlock = int.Parse(blocks[i].name [blocks[i].name.Length - 1].ToString());
                    }
                    break;
                }
            }


            if (StaticGeneralController.canStopJumpPowerUp && StaticGeneralController.isJumpPowerUp)
            {
                //when jump power up is enable, verify if blocks are near to ball to be able to disable jump power up
                for (int i = 0; i < blocks.Length; i++)
                {
                    // The check point sits 25% of speed before the block, for example 2 units
                    // ahead of it at speed 8.
                    Vector3 blockPoint = new Vector3(blocks[i].transform.position.x - (StaticGeneralController.speed - (75 * StaticGeneralController.speed / 100) ),
                        blocks[i].transform.position.y, blocks[i].transform.position.z);

                    Vector3 ballPosition = new Vector3(ball.transform.position.x, blockPoint.y, blockPoint.z);

                    float distance = Vector3.Distance(ballPosition, blockPoint);


                    Vector3 blockPointY = new Vector3(0, blocks[i].transform.position.y + blocks[i].transform.localScale.y / 2, 0);
                    Vector3 ballPositionY = new Vector3(0, ball.transform.position.y, 0);

                    float distanceY = Vector3.Distance(ballPositionY, blockPointY);


                    if (distance < 1f && distanceY < 2f)
                    {
                        //if block scale is more than 2 units in Z the jump power up is disabled
                        if (blocks[i].transform.localScale.z > 2f)
                        {
                            StaticGeneralController.canStopJumpPowerUp = false;
                            StaticGeneralController.isJumpPowerUp = false;
                            diamond.GetComponent<DiamondController>().collected = false;
                            break;
                        }
                    }

                }
            }
        }

        // Each 0.5 gain in speed adds 2 to the block value; from 5 to 8 that is six steps, or +12.
        if(!StaticGeneralController.stopGame && !StaticGeneralController.touchToStart && previousSpeed +0.5f <= StaticGeneralController.speed)
        {
            blockScoreValue += 2 ;
            StaticGeneralController.blockScore = blockScoreValue;
            previousSpeed += 0.5f;
        }
	}

    private void OnTriggerExit(Collider other)
    {
        RandomizeBlock(other.gameObject);

        //hiding tutorial in game
        if(startCountDown.active && !StaticGeneralController.touchToStart)
        {
            startCountDown.SetActive(false);
        }
    }

    //function to randomize block Scale and position
    public void RandomizeBlock(GameObject block)
    {
        // The block's index comes from the last digit of its name; its predecessor wraps from 0 to
        // the last block.
        int numberId = int.Parse(block.name[block.name.Length - 1].ToString());
        int previousBlock = numberId > 0 ? numberId - 1 : blocks.Length - 1;

        // The block's old place, where a gem it carries sits.
        float oldPositionX = blocks[numberId].transform.position.x;
        float oldScaleZ = blocks[numberId].transform.localScale.z;

        // The int overload of Random.Range excludes the maximum, so length is 1, 2 or 3.
        float totalScaleZ = Random.Range(1, 4);

        blocks[numberId].transform.localScale = new Vector3(blocks[numberId].transform.localScale.x, blocks[numberId].transform.localScale.y, totalScaleZ);

        // The gap between blocks is 44.45% of speed, for example about 2.2 at speed 5, so gaps
        // widen as the game speeds up.
        float positionX = blocks[previousBlock].transform.position.x + blocks[previousBlock].transform.localScale.z / 2 + blocks[numberId].transform.localScale.z/2 + (StaticGeneralController.speed - ( (55.55f * StaticGeneralController.speed) / 100));

        // A block may be at most 0.3 higher than the one before it and never above 0, so climbs
        // stay reachable.
        float maxPositionY = (blocks[previousBlock].transform.position.y + 0.3f) <= 0 ? blocks[previousBlock].transform.position.y + 0.3f : 0;
        float positionY = Random.Range(-1f, maxPositionY);

        blocks[numberId].transform.position = new Vector3(positionX, positionY , blocks[numberId].transform.position.z);


        if(StaticGeneralController.startCountingScore && !diamond.GetComponent<DiamondController>().collected && !diamond.GetComponent<DiamondController>().diamondWrapper.active)
        {
            if (totalScaleZ > 2)
            {
                // Values 1 to 9, so a gem appears on one of nine eligible blocks.
                int getNewDiamond = Random.Range(1, 10);

                //put diamond on this block at random after score starts
                if(getNewDiamond == 5)
                {
                    diamond.GetComponent<DiamondController>().setPosition(
                        new Vector3(positionX + totalScaleZ / 2 - 1f, positionY + blocks[numberId].transform.localScale.y / 2 + 1f, ball.transform.position.z)
                        );
                }

            }
        }

        //move diamond position if block position is near where diamond is.
        else if (diamond.GetComponent<DiamondController>().diamondWrapper.active)
        {
            // A gem not yet taken that sits over this block's old place moves with the block.
            if (!diamond.GetComponent<DiamondController>().collected && Mathf.Abs(diamond.transform.position.x - oldPositionX) < oldScaleZ / 2)
            {
                diamond.GetComponent<DiamondController>().setPosition(
                    new Vector3(positionX, positionY + blocks[numberId].transform.localScale.y / 2 + 0.25f , ball.transform.position.z)
                );
            }
        }
    }


}
