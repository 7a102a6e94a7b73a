/// <summary>
/// Contract for a prop that applies its effect to a given IBall through Act.
/// </summary>
public interface IProps {
  void Act(IBall ball);
}
