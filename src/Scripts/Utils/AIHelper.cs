/*
 * Enemy AI helpers: leading aim at the player, obstacle casts, and reading type, size, tier and
 * level from an enemy's object name.
 */
using UnityEngine;
using System.Linq;

public static class AIHelper
{
  /// <summary>
  /// The lead is player velocity times anticipationAmount, scaled from 0 at
  /// MinAnticipationAtDistance to 1 at MaxAnticipationAtDistance. If the lead strays beyond
  /// MaxAnticipationAngle from the direct line, the unnormalized direct vector is returned instead
  /// of the normalized lead.
  /// </summary>
  public static Vector2 AimPlayer(Transform t, float anticipationAmount)
  {
    /// angles
    Vector2 toPlayerVector = (Vector2)(Player.Position - t.position);


    /// amount
    float distanceRatio = Mathf.Clamp01(
      (Vector2.Distance(Player.Position, t.position) - EnemyData.MinAnticipationAtDistance)
      /
      (EnemyData.MaxAnticipationAtDistance - EnemyData.MinAnticipationAtDistance)
      );
    Vector2 aimPos = ((Vector2)Player.Position + Player.Instance.Movable.Velocity * anticipationAmount * distanceRatio - (Vector2)t.position).normalized;

    float positionDifferenceAngle = Vector3.Angle(aimPos, toPlayerVector);

    bool isInAimAnticipationCone = positionDifferenceAngle <= EnemyData.MaxAnticipationAngle;

    return !isInAimAnticipationCone ? toPlayerVector : aimPos;
  }



  public static bool CastHit(Transform origin, Vector2 direction, LayerMask mask, float distance, float angle = -1)
  {
    // Off-axis angles stretch the ray by 1.414, about the square root of two. An angle of -1 or a
    // multiple of 90 keeps the distance.
    var distanceFinal = distance * (angle == -1 ? 1f : Maths.IsDivisble(angle, 90) ? 1f : 1.414f);
    RaycastHit2D hit = Physics2D.Raycast(origin.position, direction.normalized, distanceFinal, mask);
    // Only Block, Hole and Water tags count as obstacles.
    bool validObstacle = hit && hit.transform != null && (hit.transform.CompareTag("Block")
      || hit.transform.CompareTag("Hole") || hit.transform.CompareTag("Water"));
    Debug.DrawLine(origin.position, (Vector2)origin.position + (direction * distanceFinal),
      !(validObstacle) ? Color.green.SetAlpha(0.75f) : Color.red.SetAlpha(0.75f));
    return validObstacle;
  }

  public static EnemyType GetEnemyType(Enemy enemy)
  {
    // The first enum value, in declaration order, whose name appears in the enemy's name wins.
    EnemyType[] enemyTypes = ((EnemyType[])System.Enum.GetValues(typeof(EnemyType)));
    foreach (EnemyType type in enemyTypes)
    {
      if (enemy.name.Contains(type.Str()))
      {
        return type;
      }
    }
    return EnemyType.None;
  }

  public static int GetSize(Enemy enemy)
  {
    // S3 is tested before S2, so a name with both reads as 3; neither gives 1.
    return enemy.name.Contains("S3") ? 3 : enemy.name.Contains("S2") ? 2 : 1;
  }

  public static int GetTier(Enemy enemy)
  {
    return enemy.name.Contains("T3") ? 3 : enemy.name.Contains("T2") ? 2 : 1;
  }

  public static int GetLevel(Enemy enemy)
  {
    return GetLevel(GetTier(enemy), GetSize(enemy));
  }

  public static int GetLevel(int tier, int size)
  {
    return 3 * (tier - 1) + size;
  }

  public static bool BoxCastGridHit(Transform transform, Vector2 direction, LayerMask mask, float distance, float angle = -1)
  {
    bool gridHit = false;

    // Unlike CastHit, any collider on the mask counts for this 1x1 box.
    if (Physics2D.BoxCast(transform.position, Vector2.one, 0f, direction, distance, mask))
    {
      gridHit = true;
    }
    ExtensionsToDebug.DrawBoxCast2D(transform.position, Vector3.one, 0f, direction, distance, Color.blue);
    return gridHit;
  }

  public static Vector2 ToPlayer(Transform fromTransform)
  {
    return (Vector2)((Player.Position - fromTransform.position).normalized);
  }
}
