/*
 * Registers two host console commands: one makes the first server-played player of an unfinished
 * match forfeit, the other reads or sets the server's turn length.
 */
using System;
using System.Globalization;
using System.Linq;
using PokerKO.Server;
using UnityEngine;

namespace PokerKO.Host
{
    // The host's commands for what happens at the table besides the user (the server plays his opponent).
    public static class MatchCommands
    {
        public static void Add(PokerServer server)
        {
            Player.AddCommand("opponent-forfeits", arg =>
            {
                // Only unfinished matches are searched, and the first IsServerPlayed player found
                // is taken, so with several open matches just one player forfeits.
                var opponent = server.Matches.Where(match => !match.IsOver).SelectMany(match => match.Sides)
                    .Select(side => side.Player).FirstOrDefault(player => player.IsServerPlayed);
                if (opponent == null)
                {
                    return "no match in progress";
                }
                server.Forfeit(opponent.Person.Id);
                return opponent.Person.Name + " forfeits";
            });
            Player.AddCommand("turn-time", arg =>
            {
                double seconds;
                // With the invariant culture "1.5" means 1.5 seconds on any machine; an empty or
                // unreadable argument only reports the current length.
                if (!double.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                {
                    return "turn-time SECONDS (now " + server.TurnTime.TotalSeconds + ")";
                }
                server.TurnTime = TimeSpan.FromSeconds(seconds);
                return "a turn lasts " + seconds + " s from the next turn on";
            });
        }
    }
}
