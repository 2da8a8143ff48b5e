/*
 * Empty marker type: instances carry no data beyond their type.
 */
namespace INPUT.Messages;

public class ApplicationShutDownMessage;
