/*
 * Declares a message class with no members, so it carries no data.
 */
namespace INPUT.Messages;

class OpenMoreActionsMessage
{
}
