/*
 * Holds the Bocas conversation endpoint and reply time limit, bound from the "BocasConversation"
 * configuration section, with defaults.
 */
using System.ComponentModel.DataAnnotations;

namespace King.Connector.Common.Configuration;

public class BocasConversationOptions
{
    public const string SectionName = "BocasConversation";

    public string Endpoint { get; set; } = "https://relay-endpoint.example";

    public int ReplyMustArriveInNumberOfSeconds { get; set; } = 30;
}
