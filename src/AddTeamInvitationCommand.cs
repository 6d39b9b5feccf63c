/*
 * Builds the end-of-season list of pending contract offers for the player's league save. exucte
 * exits if a next contract is already chosen, the season's rounds are not finished, or offers
 * already exist. Otherwise it adds an offer from the current team plus several random draws, then
 * saves. Each offer gets a generated contract, level-based bonuses and randomized negotiation
 * ceilings.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AddTeamInvitationCommand
{
    public void exucte()
    {
        LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
        if (statusVO.nextContract != null)
        {
            return;
        }
        // The season counts as finished only once round passes totalRounds. For example, with 38
        // rounds, round 38 still returns here.
        if (statusVO.round <= totalRounds)
        {
            Debug.LogWarning("season is not end ,cant add team invitations");
            return;
        }
        if (statusVO.pendingContracts.Count > 0)
        {
            Debug.LogWarning("the teams have been inited");
            return;
        }
        addOwnTeamContract(statusVO);
        int scorerOrder = StatisticsUtil.scorerOrder;
        // Top scorers get more draws: scorer order 1 gives 9, order 4 gives 6, and order 5 or
        // lower, or 0, gives 5. Draws can repeat a team or hit a relegated one, so fewer offers
        // than draws may result.
        int num = 5;
        if(scorerOrder > 0)
        {
            num += 5 - scorerOrder;
        }
        if(num <5)
        {
            num= 5;
        }
        for (int i =0; i<num;i++)
        {
            addRandomTeamContract(statusVO);
        }

        CookieForLeague.saveCurrentLeague(true);
    }

    private int totalRounds
    {
        get
        {
            return LeagueConfProxy.instance.getLeagueVOByIndex(CookieForLeague.currentLeagueData.myLeagueIndex).totalRounds;
        }
    }

    private void addOwnTeamContract(LeagueStatusVO statusVO)
    {
        addContract(statusVO, TeamsConfigProxy.instance.getTeamVOByID(statusVO.myTeam));
    }
    private void addRandomTeamContract(LeagueStatusVO statusVO)
    {
        List<TeamVO> list = ContractUtil.getEnableTeams();
        // Teams are sorted by required player level, highest first, and the pick comes from the
        // first ten at most, so offers lean toward the most demanding teams. A relegated pick is
        // skipped, leaving that draw empty.
        list.Sort((p1,p2)=> 
        {
            if (p1.needPlayerLevel > p2.needPlayerLevel)
            {
                return -1;
            }
            else if (p1.needPlayerLevel < p2.needPlayerLevel)
            {
                return 1;
            }
            return 0;
        });

        if (list.Count > 0)
        {
            TeamVO vo = list[UnityEngine.Random.Range(0, Mathf.Min(10,list.Count))];
            if (!StatisticsUtil.isInDegrade(vo.id))
            {
                addContract(statusVO, vo);
            }
        }
        else
        {
            Debug.LogWarning("NO TEAM CAN INVITE YOU");
        }
    }

    public void addContract(LeagueStatusVO statusVO,TeamVO t)
    {
        // A team that already has an offer is ignored, so each team appears at most once.
        if(statusVO.pendingContracts.Find(q=>q.team == t.id) != null)
        {
            return;
        }

        PendingContractVO pend = new PendingContractVO();
        pend.team = t.id;
        string index = WorldSimulator.getTeamLeagueIndex(t.id);
        // The contract is generated for the league the team plays in next season: one league up if
        // promoted, one down if relegated.
        if (StatisticsUtil.isInUpgrade(t.id))
        {
            index = LeagueConfProxy.instance.getLeagueVOByIndex(index).upLeagueIndex;
        }
        else if (StatisticsUtil.isInDegrade(t.id))
        {
            index = LeagueConfProxy.instance.getLeagueVOByIndex(index).downLeagueIndex;
        }
        pend.contract = new ContractGenerator().generate(t.id, index);
        pend.contract.salary += getExtraSalary(statusVO);
        pend.contract.transterFee += getExtraTransferFee(statusVO);

        pend.orgSalary = pend.contract.salary;
        pend.orgTransferFee = pend.contract.transterFee;
        // The salary ceiling is 1 to 1.25 times the base, rounded up, and at least base + 2. For
        // example, base 4 with factor 1.1 gives 5, which is then raised to 6.
        pend.maxSalary = Mathf.CeilToInt(UnityEngine.Random.Range(1f, 1.25f) * pend.orgSalary);
        if(pend.maxSalary < 2 + pend.orgSalary)
        {
            pend.maxSalary = 2 + pend.orgSalary;
        }
        pend.maxTransferFee = Mathf.CeilToInt(UnityEngine.Random.Range(1f, 1.5f) * pend.orgTransferFee);
        statusVO.pendingContracts.Add(pend);
    }

    /// <summary>
    /// Integer division by player level: level 25 adds 12 to the transfer fee and 2 to the salary.
    /// </summary>
    private int getExtraTransferFee(LeagueStatusVO statusVO)
    {
        return ExpUtil.currentLevel/2;
    }

    private int getExtraSalary(LeagueStatusVO statusVO)
    {
        return ExpUtil.currentLevel/10;
    }
}
