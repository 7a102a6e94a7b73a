/// <summary>
/// Contract with a single parameterless Update method for ball prop behaviors.
/// </summary>
public interface IBallPropsBehavior
{
  void Update();
}
