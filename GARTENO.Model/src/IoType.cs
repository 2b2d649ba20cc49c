/*
 * Direction of a channel: Input is 0 and the default, and Output is 1.
 */
namespace GARTENO.Model {
    public enum IoType {
        Input,
        Output
    }
}
