/*
 * Payload-free message class; unlike the records here, instances compare by reference.
 */
namespace INPUT.Messages;

internal class NewProjectMessage;
