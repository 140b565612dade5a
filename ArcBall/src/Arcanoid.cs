/*
 * Runs a breakout-style grid of 8 by 6 blocks between two horizontal borders. Reset computes the
 * cell size, queues every grid position as unrevealed, and destroys existing blocks and colliders.
 * While not paused, Update waits a random interval and then spawns a block at a random unrevealed
 * position. Each block gets an invisible cube collider whose hit destroys the block and puts its
 * position back in the queue. In single player, some blocks carry a shine particle and award extra
 * points when hit after the lower paddle's touch.
 */
using UnityEngine;
using UniLib;
using System.Collections.Generic;

public class Arcanoid
{
    /// <summary>
    /// Attached to each block's cube; it forwards Unity's collision callback to OnCollide, which
    /// CreateBlock subscribes right after adding the component.
    /// </summary>
    class ArcanoidBlockColliderHandler : MonoBehaviour
    {
        public delegate void Handler();
        public Handler OnCollide;
        void OnCollisionEnter(Collision collision)
        {
            OnCollide();
        }
    }

    List<IntVector2> blocksUnrevealed = new List<IntVector2>();
    List<IntVector2> blocksRevealed = new List<IntVector2>();
    int horizontalElements = 8;
    int verticalElements = 6;
    /// <summary>
    /// The first block appears after one second; later intervals are drawn between
    /// minTimeToNextBlock and maxTimeToNextBlock.
    /// </summary>
    float nextBlockTime = 1.0f;

    UIView block;
    UIView powerUp;
    List<ArcParticle> particles = new List<ArcParticle>();
    List<GameObject> colliders = new List<GameObject>();

    float timer = 0.0f;
    public float bonusDeploymentChance = 100.0f;
    public float minTimeToNextBlock = 2.0f;
    public float maxTimeToNextBlock = 4.0f;

    int sizeX;
    int sizeY;

    int leftBorder;
    int rightBorder;

    List<UIView> blocks = new List<UIView>();

    public bool pause = false;

    public Arcanoid(int leftBorder, int rightBorder)
    {
        this.leftBorder = leftBorder;
        this.rightBorder = rightBorder;
        this.Reset();
    }

    public void Update()
    {
        if (!pause)
        {
            timer += Time.deltaTime;
            if (timer >= nextBlockTime)
            {
                // Zeroing the timer drops any overshoot past the interval.
                timer = 0.0f;
                nextBlockTime = Random.Range(minTimeToNextBlock, maxTimeToNextBlock);

                if (blocksRevealed.Count == (horizontalElements * verticalElements))
                {
                    blocksUnrevealed = new List<IntVector2>(blocksRevealed);
                }

                if (blocksUnrevealed.Count > 0)
                {
                    Factory();
                }
            }

            foreach (var a in particles)
            {
                a.Update();
            }
        }
	}

	public void Reset()
	{
        blocksRevealed.Clear();
        blocksUnrevealed.Clear();

        // Integer division; for example, borders 40 and 680 give 640/8 = 80-pixel wide cells that
        // are 40 pixels high.
        sizeX = (rightBorder - leftBorder) / (horizontalElements);
        sizeY = sizeX / 2;

        IntVector2 center = new IntVector2(Screen.width / 2, Screen.height / 2);
        // Centres the grid vertically on the screen; with 40-pixel rows the top row starts 120
        // pixels above centre.
        int topY = center.y - (sizeY * verticalElements / 2);
        int leftX = leftBorder;

        for (int j = 0; j < verticalElements; j++)
        {
            for (int i = 0; i < horizontalElements; i++)
            {
                blocksUnrevealed.Add(new IntVector2(leftX + i * sizeX, topY + j * sizeY));
            }
        }

        // This only stops Update from driving the particles; their views were added as subviews of
        // the blocks.
        particles.Clear();
        
        for (int i = 0; i < colliders.Count; i++)
        {
            // Cubes already destroyed by a hit stay in the list, and Unity's overloaded null check
            // skips them.
            if (colliders[i] != null)
            {
                GameObject.Destroy(colliders[i]);   
            }
        }

        for (int i = 0; i < blocks.Count; i++)
        {
            if (blocks[i] != null)
            {
                blocks[i].Destroy();
            }
        }
        colliders.Clear();
        blocks.Clear();
	}

	void Factory()
	{	
        // The integer Random.Range excludes its maximum, so the index is always valid; removing
        // the position keeps two blocks from sharing it until a hit re-queues it.
        int index = Random.Range(0, blocksUnrevealed.Count);
        IntVector2 position = blocksUnrevealed[index];
        blocksUnrevealed.RemoveAt(index);

        // In the online multiplayer level no block is created here.
        if (Application.loadedLevelName == "MultiPlayerViaInternet")
        {
        }
        else
        {
            CreateBlock(position);
        }
	}

    void CreateBlock(IntVector2 position)
    {
        UIView goBlock = new UIView(new IntRect(position, new IntVector2(sizeX, sizeY)));
        blocks.Add(goBlock);
        goBlock.GetGameObject().name = "ARCANOID";

        goBlock.SetTexture(Main.res.LoadTexture("arcanoidBlock.png"));
        goBlock.Z = _g.zPaddle;
        Vector3 scale = goBlock.GetGameObject().transform.localScale;
        // The cube inherits the parent's scale, so forcing z to 1 gives the collider a depth of
        // one unit.
        scale.z = 1.0f;
        goBlock.GetGameObject().transform.localScale = scale;

        // A 10 in 100 chance, and only in single player.
        bool bonusBlock = (UnityEngine.Random.Range(0, 100) < 10 && _g.choosedGameMode == GameMode.SinglePlayer);

        ArcParticleShine particle = null;
        if (bonusBlock)
        {
            particle = new ArcParticleShine(goBlock.Frame());
            particles.Add(particle);
            goBlock.AddSubView(particle);
        }
        
        GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        
        colliders.Add(cube);

        cube.transform.parent = goBlock.GetGameObject().transform;
        cube.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        cube.transform.localPosition = new Vector3(0.5f, -0.5f, 0.0f);
        // Removing the renderer leaves an invisible cube that keeps the collider created by
        // CreatePrimitive.
        GameObject.Destroy(cube.GetComponent<Renderer>());
        
        ArcanoidBlockColliderHandler handle = cube.AddComponent<ArcanoidBlockColliderHandler>();
        
        handle.OnCollide += delegate ()
        {
            // Re-queues the spot so a new block can spawn there later.
            blocksUnrevealed.Add(goBlock.PositionInPixels);

            if (bonusBlock)
            {
                if (Ball.whoTouchedPaddleLast == "LowerPaddle")
                {
                    Debug.Log("WOAH");
                    // For example, an AI level that casts to 2 adds 250 points.
                    _g.additionalPoints += 100 * (int)Player.GetCPUAI() + 50;
                }

                // Removing it stops Update from ticking the particle of the destroyed block.
                particles.Remove(particle);
            }

            goBlock.Destroy();
            GameObject.Destroy(cube);
            cube = null;
        };
    }
}
