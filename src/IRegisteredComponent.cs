/// <summary>
/// Implementers return the System.Type of their registered component base class.
/// </summary>
public interface IRegisteredComponent {
    System.Type GetRegisteredComponentBaseClassType();
}
