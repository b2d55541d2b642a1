/*
 * Declares a class with no members.
 */
namespace Evmeno.Remocon {
    public class ProjectCheat {
    }
}
