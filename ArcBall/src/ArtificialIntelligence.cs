/*
 * Computes the CPU paddle's next position each frame from the ball's position. The difficulty
 * level picks a chase speed and a return speed for FollowBall. The paddle chases the ball while
 * the ball moves up, drifts back toward 0 while it moves down, and is clamped between the two
 * limits.
 */
using UnityEngine;

public class ArtificialIntelligence
{
    float maxLeftPosition;
    float maxRightPosition;
    CPUAILevel cpuAILevel;

    public ArtificialIntelligence(CPUAILevel inCPUAILevel, float inMaxLeftPosition, float inMaxRightPosition)
    {
        Debug.Log("AI: " + inCPUAILevel);

        cpuAILevel = inCPUAILevel;
        maxLeftPosition = inMaxLeftPosition;
        maxRightPosition = inMaxRightPosition;
    }

    public float Update(float paddlePosition, float ballPosition)
    {
        float cpuPosition = 0.0f;

        switch (cpuAILevel)
        {
            case CPUAILevel.Easy:
                {
                    cpuPosition = Easy(paddlePosition, ballPosition);
                    break;
                }
            case CPUAILevel.Medium:
                {
                    cpuPosition = Medium(paddlePosition, ballPosition);
                    break;
                }
            case CPUAILevel.Hard:
                {
                    cpuPosition = Hard(paddlePosition, ballPosition);
                    break;
                }
            // An unknown level logs an error and returns 0.
            default:
                Debug.LogError("Unknown cpu ai level: " + cpuAILevel);
                break;
        }

        return cpuPosition;
    }

    float Easy(float paddlePosition, float ballPosition)
    {
        return FollowBall(7.0f, 3.5f, paddlePosition, ballPosition);
    }

    float Medium(float paddlePosition, float ballPosition)
    {
        return FollowBall(9.0f, 6.0f, paddlePosition, ballPosition);
    }

    float Hard(float paddlePosition, float ballPosition)
    {
        return FollowBall(16.0f, 12.0f, paddlePosition, ballPosition);
    }

    float FollowBall(float cpuSpeed, float cpuReturnSpeed, float paddlePosition, float ballPosition)
    {
        float cpuPosition = paddlePosition;

        // The 0.05 dead zone on the static Ball.moveVector leaves the paddle still while the ball
        // travels mostly sideways.
        if (Ball.moveVector.y > 0.05f)
        {
            // Step is proportional to the gap; with a gap of 2, deltaTime 0.02, speed 7 and
            // multiplier 1, the paddle moves 0.28 toward the ball.
            cpuPosition += (ballPosition - paddlePosition) * Time.deltaTime * cpuSpeed * Layout.physicsMultiplier;
        }
        else if (Ball.moveVector.y < -0.05f)
        {
            // Pulls toward position 0 at the slower return speed.
            cpuPosition += (0.0f - paddlePosition) * Time.deltaTime * cpuReturnSpeed * Layout.physicsMultiplier;
        }

        if (cpuPosition > this.maxRightPosition)
        {
            cpuPosition = this.maxRightPosition;
        }
        else if (cpuPosition < this.maxLeftPosition)
        {
            cpuPosition = this.maxLeftPosition;
        }

        return cpuPosition;
    }
}
